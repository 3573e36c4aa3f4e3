// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// Text, Image, Slider and Button keep their values; Button.onClick and EventTrigger entries run
// when the host fires pointer events on them. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Only OnPointerDown, OnPointerUp and OnPointerClick exist in this stub, so entries for any
    /// other EventTriggerType never run. Unity's EventTrigger also handles enter, exit, drag, drop
    /// and scroll.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        protected virtual void OnEnable() => current = this;
    }

    public class BaseEventData
    {
        public EventSystem currentEventSystem { get; }
        public bool used { get; private set; }
        public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }
        public void Use() => used = true;
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll }

    /// <summary>Runs its entries' callbacks for the pointer events the host fires on its object.</summary>
    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> delegates = new List<Entry>();
        public List<Entry> triggers { get => delegates; set => delegates = value; }

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in delegates.ToArray())
                if (e.eventID == id) e.callback?.Invoke(data);
        }
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }
}

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Width and height come from sizeDelta alone and the anchors are ignored. Unity adds the
        /// parent's size spanned between anchorMin and anchorMax.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    /// <summary>A button: a click the host makes on an active and enabled button runs onClick;
    /// an exception from a handler is logged, as the engine does.</summary>
    public class Button : UIBehaviour
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// Any pointer button clicks here and nothing checks interactable. Unity's Button reacts
        /// only to a left click on an interactable button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            try { if (isActiveAndEnabled) onClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Slider : UIBehaviour
    {
        /// <summary>
        /// Setting minValue or maxValue here leaves the current value unclamped. Unity's Slider
        /// clamps it again when either bound changes.
        /// </summary>
        public float minValue, maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float m_Value;
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
