/*
 * Declares NPCController as an empty subclass that adds nothing to NPCControllerBase.
 */
namespace Welravia
{
    public class NPCController : NPCControllerBase
    {
    }
}
