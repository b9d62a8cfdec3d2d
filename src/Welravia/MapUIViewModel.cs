/*
 * Declares the map popup's view models, command types and controllers. The map view model holds a
 * collection of piece view models and two signals. Each piece holds its own flags, its level and
 * world groups, and a signal for being chosen. Everything is created in Bind, so accessors fail
 * before it runs, and each controller's CreateEmpty returns a new, unbound view model with the
 * controller's event aggregator.
 */
namespace Welravia
{
    using System.Collections.ObjectModel;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;

    /// <summary>
    /// London is the only member and has the value 0, the default of any WorldGroup field.
    /// </summary>
    public enum WorldGroup
    {
        London,
    }

    /// <summary>
    /// Empty command types, used only as signal type arguments.
    /// </summary>
    public class SetupMapPieceCommand : ViewModelCommand { }
    public class SelectMapPieceCommand : ViewModelCommand { }

    /// <summary>
    /// The only command here that carries data: a bool Argument that defaults to false.
    /// </summary>
    public class CheckAndUnlockLevelGroupCommand : ViewModelCommand
    {
        public bool Argument { get; set; }
    }

    /// <summary>
    /// The map popup and its pieces; its commands reach no handler in this source.
    /// </summary>
    public partial class MapUIViewModelBase : BasePopupUIViewModel
    {
        private ObservableCollection<MapPieceViewModel> _MapPieceCollection;
        /// <summary>
        /// SetupMapPiece and CheckAndUnlockLevelGroup are map-level signals, while SelectMapPiece
        /// lives on each piece.
        /// </summary>
        private Signal<SetupMapPieceCommand> _SetupMapPiece;
        private Signal<CheckAndUnlockLevelGroupCommand> _CheckAndUnlockLevelGroup;

        public MapUIViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            // A new empty piece collection on each Bind; pieces added before a later Bind are
            // dropped from it.
            _MapPieceCollection = new ObservableCollection<MapPieceViewModel>();
            _SetupMapPiece = new Signal<SetupMapPieceCommand>(this);
            _CheckAndUnlockLevelGroup = new Signal<CheckAndUnlockLevelGroupCommand>(this);
        }

        public virtual ObservableCollection<MapPieceViewModel> MapPieceCollection { get { return _MapPieceCollection; } set { _MapPieceCollection = value; } }
        public virtual Signal<SetupMapPieceCommand> SetupMapPiece { get { return _SetupMapPiece; } set { _SetupMapPiece = value; } }
        public virtual Signal<CheckAndUnlockLevelGroupCommand> CheckAndUnlockLevelGroup { get { return _CheckAndUnlockLevelGroup; } set { _CheckAndUnlockLevelGroup = value; } }
    }

    public class MapUIViewModel : MapUIViewModelBase
    {
        public MapUIViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// One place on the map.
    /// </summary>
    public partial class MapPieceViewModelBase : ViewModel
    {
        /// <summary>
        /// Nothing in this code stops several pieces from having IsPlayerHere true at the same
        /// time.
        /// </summary>
        private P<bool> _IsPlayerHereProperty;
        /// <summary>
        /// The piece only stores its level group and world group; nothing here checks that the two
        /// agree.
        /// </summary>
        private P<LevelGroup> _LevelGroupProperty;
        private P<WorldGroup> _WorldGroupProperty;
        private P<bool> _IsUFrameBindingFinishedProperty;
        private P<bool> _IsUnlockedProperty;
        private Signal<SelectMapPieceCommand> _SelectMapPiece;

        public MapPieceViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            _IsPlayerHereProperty = new P<bool>(this, "IsPlayerHere");
            _LevelGroupProperty = new P<LevelGroup>(this, "LevelGroup");
            _WorldGroupProperty = new P<WorldGroup>(this, "WorldGroup");
            _IsUFrameBindingFinishedProperty = new P<bool>(this, "IsUFrameBindingFinished");
            _IsUnlockedProperty = new P<bool>(this, "IsUnlocked");
            // Each piece gets its own signal, owned by the piece rather than by the map.
            _SelectMapPiece = new Signal<SelectMapPieceCommand>(this);
        }

        public virtual P<bool> IsPlayerHereProperty { get { return _IsPlayerHereProperty; } set { _IsPlayerHereProperty = value; } }
        public virtual bool IsPlayerHere { get { return IsPlayerHereProperty.Value; } set { IsPlayerHereProperty.Value = value; } }
        public virtual P<LevelGroup> LevelGroupProperty { get { return _LevelGroupProperty; } set { _LevelGroupProperty = value; } }
        public virtual LevelGroup LevelGroup { get { return LevelGroupProperty.Value; } set { LevelGroupProperty.Value = value; } }
        public virtual P<WorldGroup> WorldGroupProperty { get { return _WorldGroupProperty; } set { _WorldGroupProperty = value; } }
        public virtual WorldGroup WorldGroup { get { return WorldGroupProperty.Value; } set { WorldGroupProperty.Value = value; } }
        public virtual P<bool> IsUFrameBindingFinishedProperty { get { return _IsUFrameBindingFinishedProperty; } set { _IsUFrameBindingFinishedProperty = value; } }
        public virtual bool IsUFrameBindingFinished { get { return IsUFrameBindingFinishedProperty.Value; } set { IsUFrameBindingFinishedProperty.Value = value; } }
        public virtual P<bool> IsUnlockedProperty { get { return _IsUnlockedProperty; } set { _IsUnlockedProperty = value; } }
        public virtual bool IsUnlocked { get { return IsUnlockedProperty.Value; } set { IsUnlockedProperty.Value = value; } }
        public virtual Signal<SelectMapPieceCommand> SelectMapPiece { get { return _SelectMapPiece; } set { _SelectMapPiece = value; } }
    }

    public class MapPieceViewModel : MapPieceViewModelBase
    {
        public MapPieceViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Derives from BasePopupUIController, as the letter popup's controller does, while
    /// MapPieceController uses the plain Controller.
    /// </summary>
    public class MapUIController : BasePopupUIController
    {
        public override ViewModel CreateEmpty()
        {
            return new MapUIViewModel(EventAggregator);
        }
    }

    public class MapPieceController : Controller
    {
        public override ViewModel CreateEmpty()
        {
            return new MapPieceViewModel(EventAggregator);
        }
    }
}
