/*
 * Ending scene settings type that declares no members beyond its base.
 */
namespace Welravia
{
    public class EndingSceneSettings : EndingSceneSettingsBase
    {
    }
}
