using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Base player touch controller vc.
    /// </summary>
    public class BasePlayerTouchControllerVC : BasePlayerTouchControllerVCBase
    {
        bool _isOverUIElement;
        bool _isTouchDownOverPickableLayer;
        GameObject _goTouchPointerUI;
        Animator _animTouchPointerUI;

        /// <summary>
        /// EasyTouch events are static, so handlers must be removed again to keep a disabled or
        /// destroyed instance from receiving touches.
        /// </summary>
        void OnEnable()
        {
            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;
            EasyTouch.On_OverUIElement += OnOverUIElement;
            EasyTouch.On_UIElementTouchUp += OnUIElementTouchUp;
        }

        void OnDisable()
        {
            EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;
            EasyTouch.On_OverUIElement -= OnOverUIElement;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
        }

        void OnDestroy()
        {
            EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;
            EasyTouch.On_OverUIElement -= OnOverUIElement;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
            Destroy(_goTouchPointerUI);
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            View = transform.GetComponentInParent<BasePlayerView>();
            if (View == null)
            {
                Debug.LogError("Could not find BasePlayerView in parent");
            }
            GameObject goTouchPointUIPrefab = ResourceManager.Load<GameObject>("Prefabs/UI/", "TouchPointerUI",
                                                                               ResourceManager.CacheLifeTime.None);
            _goTouchPointerUI = Instantiate(goTouchPointUIPrefab);
            // The pointer survives scene loads. It is created once per Awake and destroyed with
            // this controller.
            DontDestroyOnLoad(_goTouchPointerUI);
            _animTouchPointerUI = _goTouchPointerUI.GetComponent<Animator>();
        }

        void OnTouchDown(Gesture gesture)
        {
            if (gesture.pickedObject != null)
            {
                // Remembers that the press started on a pickable object, so the matching release
                // does not also cause a walk.
                _isTouchDownOverPickableLayer = true;
            }
        }

        void OnOverUIElement(Gesture gesture)
        {
            _isOverUIElement = true;
        }

        void OnUIElementTouchUp(Gesture gesture)
        {
            _isOverUIElement = false;
        }

        /// <summary>
        /// Raises the event tap clicked event.
        /// When player touches move-possible plane, this function will be call. (Except objects, UI elements)
        /// </summary>
        /// <param name="gesture">Gesture.</param>
        void OnTouchUp(Gesture gesture)
        {
            // Only objects on the "Minigame" layer count as pickable for the release check below.
            bool isPickableLayer = (gesture.pickedObject != null && string.Equals(LayerMask.LayerToName(gesture.pickedObject.layer), "Minigame"));

            // MemoLoveDanceView의 Object와 UI가 터치될 때 아래 두 상황으로 진입하지 않는 문제가 있어서 추가함.
            if ((_isOverUIElement == true) || (_isTouchDownOverPickableLayer == true && isPickableLayer == false))
            {
                // Both flags are cleared on the skipped release so the next touch starts from a
                // clean state.
                _isOverUIElement = false;
                _isTouchDownOverPickableLayer = false;
                return;
            }
            _isTouchDownOverPickableLayer = false;
            if (BasePlayer.IsControllable == false)
            {
                return;
            }
            // ray to the mouse position
            Vector3 touchPoint = Camera.main.ScreenToWorldPoint(gesture.position);

            // calculate distance
            float dis = Vector2.Distance(transform.position, touchPoint);
            // Taps closer than MinMoveDistance to the player are ignored, so there is no pointer
            // and no move.
            if (dis < BasePlayer.MinMoveDistance)
            {
                return;
            }

            ShowTouchPointerUI(new Vector3(touchPoint.x, touchPoint.y, 0f));

            // move touch point to player
            StartCoroutine((View as BasePlayerView).Move(touchPoint));
        }

        public void ShowTouchPointerUI(Vector3 targetPos)
        {
            _goTouchPointerUI.transform.position = targetPos;
            // Resets the opposite trigger first, so a pending "Hidden" cannot fire after "Show".
            _animTouchPointerUI.ResetTrigger("Hidden");
            _animTouchPointerUI.SetTrigger("Show");
        }

        /// <summary>
        /// Closes the touch pointer UI.
        /// </summary>
        public void CloseTouchPointerUI()
        {
            _animTouchPointerUI.ResetTrigger("Show");
            _animTouchPointerUI.SetTrigger("Hidden");
        }
    }
}
