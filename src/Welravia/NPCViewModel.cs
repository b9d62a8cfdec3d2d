/*
 * Declares NPCViewModelBase and NPCViewModel. Neither adds members; both only pass the event
 * aggregator down to BaseNPCViewModel.
 */
namespace Welravia
{
    using uFrame.Kernel;

    public partial class NPCViewModelBase : BaseNPCViewModel
    {
        public NPCViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class NPCViewModel : NPCViewModelBase
    {
        public NPCViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
