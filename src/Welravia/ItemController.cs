/*
 * An item controller that adds no members to ItemControllerBase.
 */
namespace Welravia
{
    public class ItemController : ItemControllerBase
    {
    }
}
