namespace Welravia
{
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    public class ShowDirectlyCommand : ViewModelCommand { }

    /// <summary>
    /// A HUD element (quest log, promotion badge) that can be shown directly.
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

        public virtual Signal<ShowDirectlyCommand> ShowDirectly { get { return _ShowDirectly; } set { _ShowDirectly = value; } }
    }

    public class GameHUDUIViewModel : GameHUDUIViewModelBase
    {
        public GameHUDUIViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
