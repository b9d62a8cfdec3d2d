namespace Welravia
{
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    public class ShowDirectlyCommand : ViewModelCommand
    {
    }

    /// <summary>
    /// The game HUD: a UI element with a ShowDirectly command.
    /// </summary>
    public partial class GameHUDUIViewModelBase : BaseUIViewModel
    {
        private Signal<ShowDirectlyCommand> _ShowDirectly;

        public GameHUDUIViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            _ShowDirectly = new Signal<ShowDirectlyCommand>(this);
        }

        public virtual Signal<ShowDirectlyCommand> ShowDirectly
        {
            get
            {
                return _ShowDirectly;
            }
            set
            {
                _ShowDirectly = value;
            }
        }
    }

    public class GameHUDUIViewModel : GameHUDUIViewModelBase
    {
        public GameHUDUIViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Makes the game HUD's view models; Show and Close work as for any UI element.
    /// </summary>
    public class GameHUDUIController : BaseUIController
    {
        public override ViewModel CreateEmpty()
        {
            return new GameHUDUIViewModel(EventAggregator);
        }
    }
}
