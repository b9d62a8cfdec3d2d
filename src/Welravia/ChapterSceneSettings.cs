/*
 * Chapter scene settings that carry one extra public string field, gdeChapterDirectionKey.
 */
namespace Welravia
{
    public class ChapterSceneSettings : ChapterSceneSettingsBase
    {
        public string gdeChapterDirectionKey;
    }
}
