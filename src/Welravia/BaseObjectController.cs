/*
 * World object controller that adds nothing to its generated base class.
 */
namespace Welravia
{
    public class BaseObjectController : BaseObjectControllerBase
    {
    }
}
