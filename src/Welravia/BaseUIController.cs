/*
 * Routes the Show and Close commands of UI view models to controller code that flips IsActive, and
 * keeps each initialized model registered until it is disposed. Initialize casts the model, points
 * its two signals at the handlers and adds it to BaseUIViewModelManager. The popup controller
 * chains on top of this, so a popup model is added to both managers and removed from both on
 * disposal.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using uFrame.IOC;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;

    public class BaseUIControllerBase : Controller
    {
        [Inject("BaseUI")]
        public IViewModelManager<BaseUIViewModel> BaseUIViewModelManager { get; set; }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeBaseUI((BaseUIViewModel)viewModel);
        }

        public override ViewModel CreateEmpty()
        {
            return new BaseUIViewModel(EventAggregator);
        }

        public virtual void InitializeBaseUI(BaseUIViewModel viewModel)
        {
            // These assignments are what make a fired Show or Close signal reach this controller's
            // handlers.
            viewModel.Show.Action = ShowHandler;
            viewModel.Close.Action = CloseHandler;
            BaseUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            BaseUIViewModelManager.Remove(viewModel);
        }

        public virtual void ShowHandler(ShowCommand command)
        {
            // Because of the as cast, a Sender that is not a BaseUIViewModel arrives as null, and
            // the derived Show then dereferences it.
            Show(command.Sender as BaseUIViewModel);
        }

        public virtual void CloseHandler(CloseCommand command)
        {
            Close(command.Sender as BaseUIViewModel);
        }

        public virtual void Show(BaseUIViewModel viewModel)
        {
        }

        public virtual void Close(BaseUIViewModel viewModel)
        {
        }
    }

    /// <summary>
    /// Show makes the element active, Close inactive; its views show and hide with it.
    /// </summary>
    public class BaseUIController : BaseUIControllerBase
    {
        public override void Show(BaseUIViewModel viewModel)
        {
            base.Show(viewModel);
            viewModel.IsActive = true;
        }

        public override void Close(BaseUIViewModel viewModel)
        {
            base.Close(viewModel);
            viewModel.IsActive = false;
        }
    }

    public class BasePopupUIControllerBase : BaseUIController
    {
        [Inject("BasePopupUI")]
        public IViewModelManager<BasePopupUIViewModel> BasePopupUIViewModelManager { get; set; }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // Runs after the base chain has already wired Show and Close and added the model to
            // the BaseUI manager.
            InitializeBasePopupUI((BasePopupUIViewModel)viewModel);
        }

        public override ViewModel CreateEmpty()
        {
            return new BasePopupUIViewModel(EventAggregator);
        }

        public virtual void InitializeBasePopupUI(BasePopupUIViewModel viewModel)
        {
            // The same popup is already in BaseUIViewModelManager from InitializeBaseUI, so it is
            // held in both managers.
            BasePopupUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal mirrors adding: first the BaseUI manager through the base call, then the
            // popup manager.
            BasePopupUIViewModelManager.Remove(viewModel);
        }
    }

    public class BasePopupUIController : BasePopupUIControllerBase
    {
    }
}
