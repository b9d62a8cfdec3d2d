/*
 * Generated item view model that adds nothing to the world object's model and passes the
 * aggregator up.
 */
namespace Welravia
{
    using uFrame.Kernel;

    public partial class BaseItemViewModelBase : BaseObjectViewModel
    {
        public BaseItemViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class BaseItemViewModel : BaseItemViewModelBase
    {
        public BaseItemViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
