// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer interfaces
// (UnityEngine.EventSystems): the components keep their state and fire their events; nothing is
// drawn or laid out.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> calls = new List<Delegate>();

        protected void Remove(Delegate call) => calls.RemoveAll(c => c.Equals(call));

        /// <summary>A fresh event for a clone; listeners whose target lies inside the clone's original are rebound to its counterpart.</summary>
        internal UnityEventBase Rebound(IDictionary<Object, Object> map)
        {
            // Every listener is copied, including those added with AddListener, whereas Unity's
            // Instantiate carries over only persistent listeners.
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var call in calls)
            {
                bool inside = call.Target is Object target && map.ContainsKey(target);
                copy.calls.Add(inside ? Delegate.CreateDelegate(call.GetType(), map[(Object)call.Target], call.Method) : call);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        [field: SerializeField] public string text { get; set; } = "";
        [field: SerializeField] public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }

        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Type type { get; set; }
        [field: SerializeField] public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [field: SerializeField] public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>Setting a new value fires onValueChanged.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class LayoutElement : MonoBehaviour
    {
        [field: SerializeField] public float minWidth { get; set; }
        [field: SerializeField] public float minHeight { get; set; }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        [field: SerializeField] public FitMode verticalFit { get; set; }

        /// <summary>
        /// Empty in this stub, so no height is set; Unity's ContentSizeFitter resizes the
        /// RectTransform to the chosen fit here.
        /// </summary>
        public void SetLayoutVertical() { }
    }
}
