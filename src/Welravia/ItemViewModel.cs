/*
 * Item view models that add nothing to BaseItemViewModel; each constructor just passes the event
 * aggregator to its base.
 */
namespace Welravia
{
    using uFrame.Kernel;

    public partial class ItemViewModelBase : BaseItemViewModel
    {
        public ItemViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class ItemViewModel : ItemViewModelBase
    {
        public ItemViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
