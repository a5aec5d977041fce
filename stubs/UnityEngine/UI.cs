// Stand-in for the Unity engine's UI, event system and event classes (UnityEngine.UI,
// UnityEngine.EventSystems, UnityEngine.Events), written from the calls the scripts in src/
// make. Nothing is drawn; a raycast finds the graphics whose rect holds the screen point.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float value) { alpha = value; }
        public float GetAlpha() { return alpha; }
    }

    public class Graphic : Behaviour
    {
        public bool raycastTarget = true;

        // The fade is not drawn: the renderer's alpha is set at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            (GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>()).SetAlpha(alpha);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field in this stub; Unity's Slider clamps the value to its range and raises
        /// onValueChanged when it changes.
        /// </summary>
        public float value;
    }

    public class InputField : Behaviour
    {
        public string text;
    }

    public class GraphicRaycaster : Behaviour
    {
        // Every active graphic under this object that takes raycasts and holds the point, topmost first.
        public void Raycast(EventSystems.PointerEventData eventData, List<EventSystems.RaycastResult> resultAppendList)
        {
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                RectTransform rt = g.transform as RectTransform;
                if (g.raycastTarget && g.gameObject.activeInHierarchy && rt != null
                    && rt.rect.Contains(new Vector2(eventData.position.x - rt.position.x, eventData.position.y - rt.position.y)))
                    resultAppendList.Add(new EventSystems.RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        /// <summary>
        /// The event system passed in is ignored in this stub, whereas Unity's BaseEventData keeps
        /// it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current;

        void OnEnable() { current = this; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Hits from separate raycasters are appended here without sorting, unlike Unity, which
            // sorts all results so the topmost comes first.
            foreach (UI.GraphicRaycaster raycaster in FindObjectsOfType(typeof(UI.GraphicRaycaster)))
                raycaster.Raycast(eventData, raycastResults);
        }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    public class EventTrigger : Behaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        // For the host: called for a tap on this object, as the event system would.
        public void OnPointerClick(PointerEventData eventData) { Run(EventTriggerType.PointerClick, eventData); }
        public void OnPointerDown(PointerEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }
        public void OnPointerUp(PointerEventData eventData) { Run(EventTriggerType.PointerUp, eventData); }

        void Run(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback.Invoke(eventData);
        }
    }
}
