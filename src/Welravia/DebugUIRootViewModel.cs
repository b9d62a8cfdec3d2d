/*
 * Holds the debug overlay's state and wires up panel switching. The view model keeps the list of
 * debug panels and one signal per Select command, all created in Bind. In Initialize, the
 * controller gives three of those signals actions that call ShowPanel. ShowPanel walks Collections
 * and leaves active only the panels whose Identifier equals the chosen constant, so the panel view
 * models must carry those identifiers. The other four signals get no action here.
 */
namespace Welravia
{
    using System.Collections.ObjectModel;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;

    /// <summary>
    /// Empty command types; each one only tells its Signal apart from the others.
    /// </summary>
    public class SelectConvenienceCommand : ViewModelCommand { }
    public class SelectSequenceConsoleCommand : ViewModelCommand { }
    public class SelectDialogueCommand : ViewModelCommand { }
    public class SelectDataCommand : ViewModelCommand { }
    public class SelectDashBoardCommand : ViewModelCommand { }
    public class SelectLuaConsoleCommand : ViewModelCommand { }
    public class SelectLevelSelectionCommand : ViewModelCommand { }

    /// <summary>
    /// The debug overlay: its panels and the commands that select one.
    /// </summary>
    public partial class DebugUIRootViewModelBase : ViewModel
    {
        /// <summary>
        /// Replaced by a fresh empty collection on each Bind, so panels must be added after Bind
        /// has run.
        /// </summary>
        private ObservableCollection<BaseDebugUIViewModel> _Collections;
        private Signal<SelectConvenienceCommand> _SelectConvenience;
        private Signal<SelectSequenceConsoleCommand> _SelectSequenceConsole;
        private Signal<SelectDialogueCommand> _SelectDialogue;
        private Signal<SelectDataCommand> _SelectData;
        private Signal<SelectDashBoardCommand> _SelectDashBoard;
        private Signal<SelectLuaConsoleCommand> _SelectLuaConsole;
        private Signal<SelectLevelSelectionCommand> _SelectLevelSelection;

        public DebugUIRootViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        /// <summary>
        /// The controller's Initialize reads these signals, so Bind must run first or Initialize
        /// dereferences null.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            _Collections = new ObservableCollection<BaseDebugUIViewModel>();
            _SelectConvenience = new Signal<SelectConvenienceCommand>(this);
            _SelectSequenceConsole = new Signal<SelectSequenceConsoleCommand>(this);
            _SelectDialogue = new Signal<SelectDialogueCommand>(this);
            _SelectData = new Signal<SelectDataCommand>(this);
            _SelectDashBoard = new Signal<SelectDashBoardCommand>(this);
            _SelectLuaConsole = new Signal<SelectLuaConsoleCommand>(this);
            _SelectLevelSelection = new Signal<SelectLevelSelectionCommand>(this);
        }

        /// <summary>
        /// The setters let other code swap a collection or a signal after Bind. The controller sets
        /// each action on the signal object itself, so a signal swapped in later has no action.
        /// </summary>
        public virtual ObservableCollection<BaseDebugUIViewModel> Collections { get { return _Collections; } set { _Collections = value; } }
        public virtual Signal<SelectConvenienceCommand> SelectConvenience { get { return _SelectConvenience; } set { _SelectConvenience = value; } }
        public virtual Signal<SelectSequenceConsoleCommand> SelectSequenceConsole { get { return _SelectSequenceConsole; } set { _SelectSequenceConsole = value; } }
        public virtual Signal<SelectDialogueCommand> SelectDialogue { get { return _SelectDialogue; } set { _SelectDialogue = value; } }
        public virtual Signal<SelectDataCommand> SelectData { get { return _SelectData; } set { _SelectData = value; } }
        public virtual Signal<SelectDashBoardCommand> SelectDashBoard { get { return _SelectDashBoard; } set { _SelectDashBoard = value; } }
        public virtual Signal<SelectLuaConsoleCommand> SelectLuaConsole { get { return _SelectLuaConsole; } set { _SelectLuaConsole = value; } }
        public virtual Signal<SelectLevelSelectionCommand> SelectLevelSelection { get { return _SelectLevelSelection; } set { _SelectLevelSelection = value; } }
    }

    public class DebugUIRootViewModel : DebugUIRootViewModelBase
    {
        public DebugUIRootViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Selecting the dashboard, data or convenience panel shows the panel of Collections with that
    /// identifier and hides the others; the other Select commands have no panel here.
    /// </summary>
    public class DebugUIRootController : Controller
    {
        /// <summary>
        /// These strings must equal the Identifier of the matching panel view model; a panel with
        /// any other identifier is hidden by every selection.
        /// </summary>
        public const string DashBoardPanel = "DashBoardDebugUI";
        public const string DataPanel = "DataDebugUI";
        public const string ConveniencePanel = "BaseConvenienceDebugUI";

        public override ViewModel CreateEmpty()
        {
            return new DebugUIRootViewModel(EventAggregator);
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            var root = (DebugUIRootViewModel)viewModel;
            // Each handler casts the command's Sender back to DebugUIRootViewModel, so a command
            // whose Sender is another type throws InvalidCastException.
            root.SelectDashBoard.Action = command => ShowPanel((DebugUIRootViewModel)command.Sender, DashBoardPanel);
            root.SelectData.Action = command => ShowPanel((DebugUIRootViewModel)command.Sender, DataPanel);
            root.SelectConvenience.Action = command => ShowPanel((DebugUIRootViewModel)command.Sender, ConveniencePanel);
        }

        /// <summary>
        /// If no panel matches, every panel ends up hidden; if several share the identifier, all of
        /// them are shown.
        /// </summary>
        public virtual void ShowPanel(DebugUIRootViewModel root, string panel)
        {
            foreach (var debugUI in root.Collections)
            {
                // Assigned on every panel, not only the one that changes. With panels
                // DashBoardDebugUI and DataDebugUI and panel DataDebugUI, the first becomes false
                // and the second true.
                debugUI.IsActive = debugUI.Identifier == panel;
            }
        }
    }

    /// <summary>
    /// Adds nothing to BaseConvenienceDebugUIControllerBase.
    /// </summary>
    public class BaseConvenienceDebugUIController : BaseConvenienceDebugUIControllerBase
    {
    }
}
