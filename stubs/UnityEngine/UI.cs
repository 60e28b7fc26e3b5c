// Part of the Unity engine stand-in: events, UI widgets and the event system; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.RemoveAll(c => c.Equals(call)); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.RemoveAll(c => c.Equals(call)); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Centred on the origin from sizeDelta alone, so the default 100 by 100 gives (-50, -50,
        /// 100, 100); Unity's rect also depends on the pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
                    selectedColor = new Color(0.96f, 0.96f, 0.96f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1, fadeDuration = 0.1f
                };
            }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        // A player's click: nothing happens on a button that is not interactable, enabled and active.
        public void Click()
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float current, min, max = 1;
        bool whole;
        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public bool wholeNumbers { get { return whole; } set { whole = value; Set(current); } }
        public float value { get { return current; } set { Set(value); } }
        void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (whole) v = Mathf.Round(v);
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// Only stores the object; Unity also sends deselect and select events to the old and new
        /// selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        void Awake() { current = this; }
        void OnEnable() { current = this; }
        /// <summary>
        /// Leaves no current system; in Unity another enabled EventSystem, if there is one, becomes
        /// current.
        /// </summary>
        void OnDisable() { if (current == this) current = null; }
        void Start() { if (currentSelectedGameObject == null) currentSelectedGameObject = firstSelectedGameObject; }
    }
}
