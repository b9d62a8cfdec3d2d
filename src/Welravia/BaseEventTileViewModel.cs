/*
 * Generated event tile view model that adds nothing to the world object's model and only passes
 * the aggregator up.
 */
namespace Welravia
{
    using uFrame.Kernel;

    public partial class BaseEventTileViewModelBase : BaseObjectViewModel
    {
        public BaseEventTileViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class BaseEventTileViewModel : BaseEventTileViewModelBase
    {
        public BaseEventTileViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
