/*
 * Adds nothing to its generated base view; all behavior is inherited.
 */
namespace Welravia
{
	public class GameMessageUIView : GameMessageUIViewBase
    {
    }
}
