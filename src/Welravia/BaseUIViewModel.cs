/*
 * Defines the UI view model chain and its two commands. BaseUIViewModelBase holds IsActive,
 * PopupType and the Show and Close signals, all created in Bind. The popup classes derive from it
 * without adding members, so a popup model is accepted wherever a BaseUIViewModel is. ExecuteShow
 * and ExecuteClose send a command whose Sender is the model itself.
 */
namespace Welravia
{
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    /// <summary>
    /// Carries only the base ViewModelCommand data; the controller reads its Sender to find the
    /// model.
    /// </summary>
    public class ShowCommand : ViewModelCommand
    {
    }

    public class CloseCommand : ViewModelCommand
    {
    }

    /// <summary>
    /// A UI element: shown while IsActive, with the kind of popup it is; Show and Close reach its
    /// controller.
    /// </summary>
    public partial class BaseUIViewModelBase : ViewModel
    {
        private P<bool> _IsActiveProperty;

        private P<PopupType> _PopupTypeProperty;

        private Signal<ShowCommand> _Show;

        private Signal<CloseCommand> _Close;

        public BaseUIViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            // All four fields start null and are created only here, so IsActive, PopupType, Show
            // and Close may be used only after Bind.
            _IsActiveProperty = new P<bool>(this, "IsActive");
            _PopupTypeProperty = new P<PopupType>(this, "PopupType");
            _Show = new Signal<ShowCommand>(this);
            _Close = new Signal<CloseCommand>(this);
        }

        public virtual P<bool> IsActiveProperty
        {
            get
            {
                return _IsActiveProperty;
            }
            set
            {
                _IsActiveProperty = value;
            }
        }

        public virtual P<PopupType> PopupTypeProperty
        {
            get
            {
                return _PopupTypeProperty;
            }
            set
            {
                _PopupTypeProperty = value;
            }
        }

        /// <summary>
        /// Set to true by BaseUIController.Show and to false by Close, and seeded from the
        /// inspector in BaseUIViewBase.InitializeViewModel.
        /// </summary>
        public virtual bool IsActive
        {
            get
            {
                return IsActiveProperty.Value;
            }
            set
            {
                IsActiveProperty.Value = value;
            }
        }

        public virtual PopupType PopupType
        {
            get
            {
                return PopupTypeProperty.Value;
            }
            set
            {
                PopupTypeProperty.Value = value;
            }
        }

        public virtual Signal<ShowCommand> Show
        {
            get
            {
                return _Show;
            }
            set
            {
                _Show = value;
            }
        }

        public virtual Signal<CloseCommand> Close
        {
            get
            {
                return _Close;
            }
            set
            {
                _Close = value;
            }
        }

        public virtual void ExecuteShow()
        {
            // Sender = this matches what the view-side ExecuteShow sends, so the controller's
            // handler receives the same model whichever side fires the command.
            Show.OnNext(new ShowCommand { Sender = this });
        }

        public virtual void ExecuteClose()
        {
            Close.OnNext(new CloseCommand { Sender = this });
        }
    }

    /// <summary>
    /// Concrete model created by BaseUIControllerBase.CreateEmpty.
    /// </summary>
    public class BaseUIViewModel : BaseUIViewModelBase
    {
        public BaseUIViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public partial class BasePopupUIViewModelBase : BaseUIViewModel
    {
        public BasePopupUIViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Concrete popup model created by BasePopupUIControllerBase.CreateEmpty and registered with
    /// both managers.
    /// </summary>
    public class BasePopupUIViewModel : BasePopupUIViewModelBase
    {
        public BasePopupUIViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
