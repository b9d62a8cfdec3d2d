/*
 * A system service whose Setup only calls the base setup.
 */
using uFrame.Kernel;

namespace Welravia
{
    public class IAPEventServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
        }
    }
}
