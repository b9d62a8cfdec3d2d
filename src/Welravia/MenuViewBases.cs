namespace Welravia
{
    using System;
    using UnityEngine;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;

    /// <summary>
    /// Generated view base for the main menu's screens; it names no view model of its own.
    /// </summary>
    public class SubMainMenuScreenViewBase : BaseUIView
    {
        public override Type ViewModelType
        {
            get
            {
                return typeof(BaseUIViewModel);
            }
        }
    }

    /// <summary>
    /// Generated view base for the main menu screen, on a MenuScreenViewModel.
    /// </summary>
    public class MenuScreenViewBase : SubMainMenuScreenView
    {
        public override Type ViewModelType
        {
            get
            {
                return typeof(MenuScreenViewModel);
            }
        }

        public MenuScreenViewModel MenuScreen
        {
            get
            {
                return (MenuScreenViewModel)ViewModelObject;
            }
        }
    }

    /// <summary>
    /// Generated view base for the pause menu; it uses the popup's view model.
    /// </summary>
    public class PauseUIViewBase : BasePopupUIView
    {
        public override Type ViewModelType
        {
            get
            {
                return typeof(BasePopupUIViewModel);
            }
        }

        public BasePopupUIViewModel PauseUI
        {
            get
            {
                return (BasePopupUIViewModel)ViewModelObject;
            }
        }
    }

    /// <summary>
    /// Generated view base for the language picker; it uses the popup's view model.
    /// </summary>
    public class BaseLanguageUIViewBase : BasePopupUIView
    {
        public override Type ViewModelType
        {
            get
            {
                return typeof(BasePopupUIViewModel);
            }
        }

        public BasePopupUIViewModel BaseLanguageUI
        {
            get
            {
                return (BasePopupUIViewModel)ViewModelObject;
            }
        }
    }

    /// <summary>
    /// Generated view base for the quest popup; it uses the popup's view model.
    /// </summary>
    public class BaseQuestPopupUIViewBase : BasePopupUIView
    {
        public override Type ViewModelType
        {
            get
            {
                return typeof(BasePopupUIViewModel);
            }
        }

        public BasePopupUIViewModel BaseQuestPopupUI
        {
            get
            {
                return (BasePopupUIViewModel)ViewModelObject;
            }
        }
    }

    /// <summary>
    /// Generated view base for the hint board; it names no view model of its own.
    /// </summary>
    public class HintUIViewBase : BaseUIView
    {
    }

    /// <summary>
    /// Generated view base for the message layer: a piece view, from its layout, for each message
    /// piece, under the pieces' container.
    /// </summary>
    public class GameMessageUIViewBase : BaseUIView
    {
        public Transform _MessagePiecesContainer;

        public override Type ViewModelType
        {
            get
            {
                return typeof(GameMessageUIViewModel);
            }
        }

        public GameMessageUIViewModel GameMessageUI
        {
            get
            {
                return (GameMessageUIViewModel)ViewModelObject;
            }
        }

        public override void Bind()
        {
            base.Bind();
            this.BindToViewCollection(GameMessageUI.MessagePieces, CreateMessagePiecesView, MessagePiecesAdded, MessagePiecesRemoved, _MessagePiecesContainer);
        }

        public virtual ViewBase CreateMessagePiecesView(ViewModel viewModel)
        {
            return InstantiateView(viewModel);
        }

        public virtual void MessagePiecesAdded(ViewBase view)
        {
        }

        public virtual void MessagePiecesRemoved(ViewBase view)
        {
        }
    }

    /// <summary>
    /// Generated view base for a message piece: Initialize runs first in Bind, then IsActive is
    /// bound from its current value.
    /// </summary>
    public class GameMessagePieceViewBase : ViewBase
    {
        public override Type ViewModelType
        {
            get
            {
                return typeof(GameMessagePieceViewModel);
            }
        }

        public GameMessagePieceViewModel GameMessagePiece
        {
            get
            {
                return (GameMessagePieceViewModel)ViewModelObject;
            }
        }

        public override void Bind()
        {
            base.Bind();
            Initialize();
            this.BindProperty(GameMessagePiece.IsActiveProperty, IsActiveChanged, false);
        }

        public virtual void Initialize()
        {
        }

        public virtual void IsActiveChanged(bool active)
        {
        }
    }
}
