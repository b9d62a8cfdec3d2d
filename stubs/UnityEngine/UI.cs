// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// widgets with the state the game reads and sets; the host presses buttons and turns toggles on. An
// event's persistent calls (set in a layout, as Unity serializes them) call a component's method by
// name before the listeners the code added.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<KeyValuePair<Component, string>> persistentCalls = new List<KeyValuePair<Component, string>>();

        protected void InvokePersistent(object arg)
        {
            foreach (var call in persistentCalls.ToList()) if (call.Key) Engine.Send(call.Key, call.Value, arg);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { InvokePersistent(null); foreach (var l in listeners.ToList()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg) { InvokePersistent(arg); foreach (var l in listeners.ToList()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
        /// <summary>True while the pointer is over a UI element (the host's touch on a UI path).</summary>
        public bool IsPointerOverGameObject() { return pointerOverUI; }
        /// <summary>
        /// The pointer id is ignored here, while Unity answers for that pointer only.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
        public static bool pointerOverUI;
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        /// <summary>
        /// Does nothing in this stub, while Unity sizes the rect to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        /// <summary>
        /// Falls back to the object's own Image when targetGraphic is not one, while Unity's gives
        /// only targetGraphic as an Image.
        /// </summary>
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
        /// <summary>Interactable, active and enabled, under no disabled canvas (Unity raycasts none).</summary>
        public bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent) if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) return false;
            return interactable && isActiveAndEnabled;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A press: only when IsInteractable.</summary>
        public bool Press()
        {
            if (!IsInteractable()) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup _group;
        bool _isOn;

        public ToggleGroup group
        {
            get { return _group; }
            set { _group?.toggles.Remove(this); _group = value; _group?.toggles.Add(this); }
        }

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                if (value && _group != null)
                    foreach (var other in _group.toggles.Where(t => t != this && t.isOn).ToList()) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }
}
