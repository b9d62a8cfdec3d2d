/*
 * Adds no members to BaseEventTileViewModel; both event tile view model classes only pass the
 * event aggregator down through their constructors.
 */
namespace Welravia
{
    using uFrame.Kernel;

    public partial class EventTileViewModelBase : BaseEventTileViewModel
    {
        public EventTileViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class EventTileViewModel : EventTileViewModelBase
    {
        public EventTileViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
