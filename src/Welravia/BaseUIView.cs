using UniRx;
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{
    /// <summary>
    /// Base of the UI views: the uiContainer object shows while the view model is active, and
    /// the hooks below are called when their event or status arrives.
    /// </summary>
    public class BaseUIView : BaseUIViewBase
    {
        /// <summary>
        /// The object holding what the view shows; the view itself stays active to listen.
        /// </summary>
        public GameObject uiContainer;

        bool _isShown;

        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Initialize and SubscribeEvent run before the bindings, so the first IsActive call sees
        /// an initialized view.
        /// </summary>
        public override void Bind()
        {
            Initialize();
            SubscribeEvent();
            base.Bind();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void SubscribeEvent()
        {
            OnEvent<LoadGameDataEvent>().Where(a => a.State == LoadGameDataEventState.Completed).Subscribe(_ => OnLoadGameDataCompletedEvent()).DisposeWith(this);
            OnEvent<GameStatusChangedEvent>().Subscribe(a =>
            {
                if (a.Status == GameStatus.Normal) OnGameStatusNormalChanged(a);
                else if (a.Status == GameStatus.Event) OnGameStatusEventChanged(a);
                else if (a.Status == GameStatus.Popup) OnGameStatusPopupChanged(a);
                else if (a.Status == GameStatus.GameToMainMenu) OnGameStatusGameToMainMenuChanged(a);
            }).DisposeWith(this);
            OnEvent<ConversationEvent>().Where(a => a.ConversationType == ConversationType.Quest).Subscribe(OnQuestEndEvent).DisposeWith(this);
            OnEvent<LevelEndReadyEvent>().Subscribe(OnLevelEndReadyEvent).DisposeWith(this);
        }

        /// <summary>
        /// The binding calls this once with the starting value and then on each change; OnActive
        /// and OnInactive run only when the view goes from hidden to shown or back.
        /// </summary>
        public override void IsActiveChanged(bool value)
        {
            base.IsActiveChanged(value);
            uiContainer.SetActive(value);
            if (_isShown == value) return;
            _isShown = value;
            if (value) OnActive();
            else OnInactive();
        }

        public virtual void OnActive()
        {
        }

        public virtual void OnInactive()
        {
        }

        protected virtual void OnLoadGameDataCompletedEvent()
        {
        }

        protected virtual void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnQuestEndEvent(ConversationEvent data)
        {
        }

        protected virtual void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
        }
    }
}
