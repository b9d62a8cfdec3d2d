/*
 * Links a popup's visibility to game state and the UI depth stack. On activation it switches the
 * game to Popup status with this popup's type and pushes ExecuteClose as the depth action. On
 * deactivation it restores the previous status and pops that entry.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace Welravia
{
    public class BasePopupUIView : BasePopupUIViewBase
    {
        protected UnityAction _uiDepthChangedAction;
        
        protected override void Awake()
        {
            base.Awake();

            // Subclasses may replace this action before OnActive pushes it.
            _uiDepthChangedAction = ExecuteClose;
        }

        public override void OnActive()
        {
            base.OnActive();
            
            Publish(new GameStatusChangeCommand
            {
                NextStatus = GameStatus.Popup,
                NextPopupType = BasePopupUI.PopupType
            });

            Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, _uiDepthChangedAction));
        }

        public override void OnInactive()
        {
            base.OnInactive();

            Publish(new GameStatusChangeToPrevStatusCommand
            {
                PrevPopupType = BasePopupUI.PopupType
            });

            Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
        }
    }
}
