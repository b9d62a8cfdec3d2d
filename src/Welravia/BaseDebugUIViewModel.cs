/*
 * Generated chain of debug UI view models that add no properties. Each constructor only passes the
 * event aggregator up to BaseUIViewModel.
 */
namespace Welravia
{
    using uFrame.Kernel;

    public partial class BaseDebugUIViewModelBase : BaseUIViewModel
    {
        public BaseDebugUIViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class BaseDebugUIViewModel : BaseDebugUIViewModelBase
    {
        public BaseDebugUIViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public partial class BaseConvenienceDebugUIViewModelBase : BaseDebugUIViewModel
    {
        /// <summary>
        /// The convenience base derives from the concrete BaseDebugUIViewModel, so anything added
        /// there reaches it too.
        /// </summary>
        public BaseConvenienceDebugUIViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class BaseConvenienceDebugUIViewModel : BaseConvenienceDebugUIViewModelBase
    {
        public BaseConvenienceDebugUIViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// The controller of the debug panels; BaseConvenienceDebugUIControllerBase derives from it.
    /// </summary>
    public class BaseDebugUIController : BaseDebugUIControllerBase
    {
    }
}
