/*
 * Intro scene root type that declares no members beyond its base.
 */
namespace Welravia
{
    public class IntroScene : IntroSceneBase
    {
    }
}
