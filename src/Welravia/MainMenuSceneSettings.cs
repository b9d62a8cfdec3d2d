/*
 * Main menu scene settings type that declares no members beyond its base.
 */
namespace Welravia
{
    public class MainMenuSceneSettings : MainMenuSceneSettingsBase
    {
    }
}
