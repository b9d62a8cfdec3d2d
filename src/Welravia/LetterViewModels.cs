/*
 * Declares the view models and controllers of the letter minigame: a popup that holds one cursor
 * view model in a property and a collection of keyword bar view models. Each view model creates
 * its properties in Bind, so its accessors fail until Bind has run. Each controller's CreateEmpty
 * returns a new, unbound view model that shares the controller's event aggregator.
 */
namespace Welravia
{
    using System.Collections.ObjectModel;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using UnityEngine;

    /// <summary>
    /// A keyword bar of the letter minigame.
    /// </summary>
    public partial class KeywordBarViewModelBase : ViewModel
    {
        /// <summary>
        /// Nothing in this code sets or reads this flag; the code that drives the bar has to set
        /// it.
        /// </summary>
        private P<bool> _IsUFrameBindingFinishedProperty;
        /// <summary>
        /// A scene object held directly by the bar, not a view model.
        /// </summary>
        private P<GameObject> _CursiveLetterProperty;
        /// <summary>
        /// A plain int that ties the bar to a minigame by number; it is not bounded here.
        /// </summary>
        private P<int> _MinigameNumberProperty;

        public KeywordBarViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            _IsUFrameBindingFinishedProperty = new P<bool>(this, "IsUFrameBindingFinished");
            _CursiveLetterProperty = new P<GameObject>(this, "CursiveLetter");
            _MinigameNumberProperty = new P<int>(this, "MinigameNumber");
        }

        public virtual P<bool> IsUFrameBindingFinishedProperty { get { return _IsUFrameBindingFinishedProperty; } set { _IsUFrameBindingFinishedProperty = value; } }
        public virtual bool IsUFrameBindingFinished { get { return IsUFrameBindingFinishedProperty.Value; } set { IsUFrameBindingFinishedProperty.Value = value; } }
        public virtual P<GameObject> CursiveLetterProperty { get { return _CursiveLetterProperty; } set { _CursiveLetterProperty = value; } }
        public virtual GameObject CursiveLetter { get { return CursiveLetterProperty.Value; } set { CursiveLetterProperty.Value = value; } }
        public virtual P<int> MinigameNumberProperty { get { return _MinigameNumberProperty; } set { _MinigameNumberProperty = value; } }
        public virtual int MinigameNumber { get { return MinigameNumberProperty.Value; } set { MinigameNumberProperty.Value = value; } }
    }

    public class KeywordBarViewModel : KeywordBarViewModelBase
    {
        public KeywordBarViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// The cursor of the letter minigame.
    /// </summary>
    public partial class LetterCursorViewModelBase : ViewModel
    {
        /// <summary>
        /// Its name string is "IsUframeBindingFinished" with a lower-case f, while the keyword bar
        /// uses "IsUFrameBindingFinished"; any lookup by name must match each one exactly.
        /// </summary>
        private P<bool> _IsUframeBindingFinishedProperty;

        public LetterCursorViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            _IsUframeBindingFinishedProperty = new P<bool>(this, "IsUframeBindingFinished");
        }

        public virtual P<bool> IsUframeBindingFinishedProperty { get { return _IsUframeBindingFinishedProperty; } set { _IsUframeBindingFinishedProperty = value; } }
        public virtual bool IsUframeBindingFinished { get { return IsUframeBindingFinishedProperty.Value; } set { IsUframeBindingFinishedProperty.Value = value; } }
    }

    public class LetterCursorViewModel : LetterCursorViewModelBase
    {
        public LetterCursorViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// The letter minigame popup: its cursor and keyword bars.
    /// </summary>
    public partial class ReadLetterMinigameUIViewModelBase : BasePopupUIViewModel
    {
        /// <summary>
        /// Holds the cursor view model itself, so the popup has one cursor at a time, replaced by
        /// assigning Cursor.
        /// </summary>
        private P<LetterCursorViewModel> _CursorProperty;
        /// <summary>
        /// Created empty in each Bind; a later Bind drops the bars listed before it.
        /// </summary>
        private ObservableCollection<KeywordBarViewModel> _KeywordBarCollection;

        public ReadLetterMinigameUIViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        /// <summary>
        /// base.Bind runs before the cursor property and bar collection are made, so the popup's
        /// base state is set up first.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            _CursorProperty = new P<LetterCursorViewModel>(this, "Cursor");
            _KeywordBarCollection = new ObservableCollection<KeywordBarViewModel>();
        }

        public virtual P<LetterCursorViewModel> CursorProperty { get { return _CursorProperty; } set { _CursorProperty = value; } }
        public virtual LetterCursorViewModel Cursor { get { return CursorProperty.Value; } set { CursorProperty.Value = value; } }
        public virtual ObservableCollection<KeywordBarViewModel> KeywordBarCollection { get { return _KeywordBarCollection; } set { _KeywordBarCollection = value; } }
    }

    public class ReadLetterMinigameUIViewModel : ReadLetterMinigameUIViewModelBase
    {
        public ReadLetterMinigameUIViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Derives from the plain Controller, while the popup's controller derives from
    /// BasePopupUIController.
    /// </summary>
    public class KeywordBarController : Controller
    {
        public override ViewModel CreateEmpty()
        {
            return new KeywordBarViewModel(EventAggregator);
        }
    }

    public class LetterCursorController : Controller
    {
        public override ViewModel CreateEmpty()
        {
            return new LetterCursorViewModel(EventAggregator);
        }
    }

    /// <summary>
    /// Returns only the popup view model; its cursor and keyword bars are not created here.
    /// </summary>
    public class ReadLetterMinigameUIController : BasePopupUIController
    {
        public override ViewModel CreateEmpty()
        {
            return new ReadLetterMinigameUIViewModel(EventAggregator);
        }
    }
}
