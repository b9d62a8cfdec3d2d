/*
 * Adds nothing to EventTileControllerBase; the tile controller's behaviour is inherited unchanged.
 */
namespace Welravia
{
    public class EventTileController : EventTileControllerBase
    {
    }
}
