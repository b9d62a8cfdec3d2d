/*
 * NPC controller that adds nothing to its generated base class.
 */
namespace Welravia
{
    public class BaseNPCController : BaseNPCControllerBase
    {
    }
}
