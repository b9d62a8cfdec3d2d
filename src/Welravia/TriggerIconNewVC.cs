/*
 * Controls a world-space canvas icon placed above an object view, with a button that runs a stored
 * action. Awake caches the canvas, button and image and hides the canvas, so it must run before
 * any other call. SetupTriggerIcon chooses the sprite from the object type and the conversation
 * type, and stores the tap action. SetTriggerIconActive shows the icon with an elastic scale
 * tween. For items, hiding fades the icon out. For other types it hides at once. While the canvas
 * is visible, Update bobs the icon up and down.
 */
using uFrame;
using uFrame.MVVM;
using System;
using UniRx;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace Welravia
{
    public class TriggerIconNewVC : TriggerIconNewVCBase
    {
        BaseObjectView _baseObjectView;
        Canvas _canvas;
        Button _triggerIconButton;
        /// <summary>
        /// Bob phase in degrees, kept within 0 to 360 by Update.
        /// </summary>
        float angle;
        /// <summary>
        /// Replaced on each SetupTriggerIcon call, so only the latest action runs.
        /// </summary>
        UnityAction _triggerIconAction;

        /// <summary>
        /// The type of the trigger icon offset info.
        /// </summary>
        public TriggerIconOffsetInfo[] TriggerIconOffsetInfos;

        /// <summary>
        /// The default trigger icon sprite.
        /// </summary>
        Sprite _defaultTriggerIconSprite;

        /// <summary>
        /// The image.
        /// </summary>
        Image _triggerIconImage;
        /// <summary>
        /// Bob amplitude in world units.
        /// </summary>
        float maxUpAndDown = 0.05f;
        /// <summary>
        /// Phase speed in degrees per second.
        /// </summary>
        float speed = 200.0f;
        float toRadians = Mathf.PI * 2 / 360;

        /// <summary>
        /// Raises the destory event.
        /// </summary>
        void OnDestory()
        {
            transform.DOKill();
            _triggerIconImage.DOKill();
        }

        /// <summary>
        /// Raises the disable event.
        /// </summary>
        void OnDisable()
        {
            // Stops the scale and fade tweens while disabled. Killing the fade runs its OnKill
            // callback, which hides the canvas.
            transform.DOKill();
            _triggerIconImage.DOKill();
        }

        void OnEnable()
        {
            // Starts small, so that activation grows the icon from 0.006 to 0.01.
            transform.localScale = new Vector3(0.006f, 0.006f, 0.01f);
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            _baseObjectView = transform.GetComponentInParent<BaseObjectView>();
            View = _baseObjectView;
            _canvas = transform.GetComponent<Canvas>();
            _triggerIconButton = transform.GetComponentInChildren<Button>();
            _canvas.enabled = false;

            _triggerIconButton.onClick.AddListener(OnTriggerIconButtonClicked);
            _triggerIconImage = _triggerIconButton.GetComponent<Image>();
            // The prefab's sprite is kept as a fallback for object types that are neither items
            // nor characters.
            _defaultTriggerIconSprite = _triggerIconImage.sprite;
        }

        void Update()
        {
            if (_canvas.enabled == true)
            {
                // For example, at 60 fps the phase moves about 3.33 degrees per frame, and one
                // full bob takes 1.8 seconds.
                float distance = speed * Time.deltaTime;
                if (distance > 0)
                {
                    float prevAngle = angle;
                    angle = angle + distance;
                    // Wrapping leaves the sine unchanged, so the position delta stays correct
                    // across the wrap.
                    if (angle > 360)
                    {
                        angle = angle - 360;
                    }

                    // Moves by the change of the sine offset, so the icon bobs around its anchor by
                    // maxUpAndDown at any frame rate.
                    transform.position = new Vector3(transform.position.x, transform.position.y + maxUpAndDown * (Mathf.Sin(angle * toRadians) - Mathf.Sin(prevAngle * toRadians)), transform.position.z);
                }
            }
        }

        /// <summary>
        /// Sets the trigger icon active.
        /// </summary>
        /// <param name="active">If set to <c>true</c> active.</param>
        /// <param name="focus">If set to <c>true</c> focus.</param>
        public void SetTriggerIconActive(bool active, bool focus = false)
        {
            if (active == true)
            {
                // Killing a running fade fires its OnKill callback, which hides the canvas and
                // resets the scale. This happens before the scale tween on the next line starts
                // and before the item branch turns the canvas back on.
                _triggerIconImage.DOKill();
                // Grows to 0.01 over one second with an elastic overshoot.
                transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 1.0f).SetEase(Ease.OutElastic).SetAutoKill();
                _triggerIconButton.interactable = true;
            }
            if (_baseObjectView.BaseObject.ObjectType == ObjectType.Item)
            {
                if (active == false)
                {
                    // Clicks are blocked at once, even though the fade takes 0.7 seconds.
                    _triggerIconButton.interactable = false;
                    _triggerIconImage.DOFade(0.0f, 0.7f).OnComplete(() => {
                        _canvas.enabled = false;
                        transform.localScale = new Vector3(0.006f, 0.006f, 0.01f);
                    }).OnKill(() => {
                        _canvas.enabled = false;
                        transform.localScale = new Vector3(0.006f, 0.006f, 0.01f);
                    }).SetAutoKill();
                }
                else
                {
                    _canvas.enabled = active;
                    // Restores full alpha, since an earlier fade may have left it at zero.
                    _triggerIconImage.color = new Color(_triggerIconImage.color.r, _triggerIconImage.color.g, _triggerIconImage.color.b, 1);
                }
            }
            else
            {
                if (active == false)
                {
                    // Types other than items hide immediately and shrink back to the starting
                    // scale.
                    transform.localScale = new Vector3(0.006f, 0.006f, 0.01f);
                }
                _canvas.enabled = active;
            }
        }

        /// <summary>
        /// Setups the trigger icon.
        /// </summary>
        /// <param name="conversationInfo">Conversation info.</param>
        /// <param name="action">Action.</param>
        public void SetupTriggerIcon(ConversationInfo conversationInfo, UnityAction action)
        {
            string keyInGDE = string.Empty;
            if (_baseObjectView.BaseObject.ObjectType == ObjectType.Item)
            {
                // Quest conversations get the quest sprite, and all other conversation types get
                // the direction sprite.
                keyInGDE = conversationInfo.Type == ConversationType.Quest ?
                        GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_TriggerIcon_Quest :
                        GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_TriggerIcon_Direction;

                //  그래픽 부분은 이 함수에 체크되는게 아니라 각 설정마다 하는 식이네요..
                _triggerIconImage.sprite = ResourceManager.GetSpriteByGDEKey(keyInGDE, ResourceManager.CacheLifeTime.Game);
            }
            else if (_baseObjectView.BaseObject.ObjectType == ObjectType.Character)
            {
                keyInGDE = conversationInfo.Type == ConversationType.Quest ?
        GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_TriggerIcon_SpeechBallon_Quest :
        GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_TriggerIcon_SpeechBallon_Direction;

                //  그래픽 부분은 이 함수에 체크되는게 아니라 각 설정마다 하는 식이네요..
                _triggerIconImage.sprite = ResourceManager.GetSpriteByGDEKey(keyInGDE, ResourceManager.CacheLifeTime.Game);
            }
            else
            {
                // Objects that are neither items nor characters log an error and fall back to the
                // prefab sprite.
                Debug.LogErrorFormat("This ObjectType is {0}. Please Check this object Type.", _baseObjectView.BaseObject.ObjectType);
                _triggerIconImage.sprite = _defaultTriggerIconSprite;
            }
            // Resizes the image to the sprite's own size, because the sprites may differ in size.
            _triggerIconImage.SetNativeSize();
            _triggerIconAction = action;
        }

        void OnTriggerIconButtonClicked()
        {
            // Unless the view's GameObject is named "Player", the player first turns to face the
            // object, and then the action runs.
            if (string.Equals(View.name, "Player") == false)
            {
                StartCoroutine(MMTools.Player.LookAt(View.transform));
            }

            if (_triggerIconAction != null)
            {
                _triggerIconAction();
            }
        }
    }
}
