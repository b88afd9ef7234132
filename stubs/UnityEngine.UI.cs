// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// images, texts and buttons on an overlay canvas whose units are screen pixels, UnityEvent, and an
// event system whose raycasts hit the UI objects whose screen rectangle holds the point.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneFor(Dictionary<Object, Object> map);
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> runtime = new List<UnityAction>();
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveAllListeners() { runtime.Clear(); }
        /// <summary>A call the scene file holds (kept by RemoveAllListeners, as in the engine).</summary>
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction a in persistent.Concat(runtime).ToList())
                if (!(a.Target is Object o) || o != null) a();
        }
        internal override UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction a in persistent)
                e.persistent.Add(a.Target is Object o && map.TryGetValue(o, out Object t)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), t, a.Method) : a);
            return e;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here, whereas Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerPress;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : Behaviour
    {
        public int pixelDragThreshold = 10;
        /// <summary>
        /// This stub searches all active objects on every read, whereas Unity sets the current
        /// event system when one is enabled.
        /// </summary>
        public static EventSystem current => EngineHost.AllObjects.Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e != null && e.enabled);

        /// <summary>Every active UI graphic that takes raycasts and whose screen rectangle holds the point, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Only enabled UI graphics are hit here, with no raycaster components, canvas sorting
            // or physics hits as in Unity.
            raycastResults.Clear();
            var hits = new List<GameObject>();
            foreach (GameObject root in EngineHost.AllObjects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList())
                root.transform.Walk(t =>
                {
                    if (!t.gameObject.activeInHierarchy || !(t is RectTransform rt)) return;
                    UI.Graphic gr = t.gameObject.GetComponent<UI.Graphic>();
                    if (gr != null && gr.enabled && gr.raycastTarget && rt.ScreenRect().Contains(eventData.position)) hits.Add(t.gameObject);
                });
            hits.Reverse();   // later in the hierarchy is drawn on top
            raycastResults.AddRange(hits.Select(g => new RaycastResult { gameObject = g }));
        }

        /// <summary>Whether the pointer (mouse -1 or finger 0) is over a UI object.</summary>
        public bool IsPointerOverGameObject(int pointerId = -1)
        {
            // This stub raycasts the current mouse or touch position again, while Unity answers
            // from its input module's last pointer data.
            if (pointerId >= 0 && Input.touchCount <= pointerId) return false;
            Vector2 p = pointerId >= 0 ? Input.GetTouch(pointerId).position : (Vector2)Input.mousePosition;
            var list = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = p }, list);
            return list.Count > 0;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public enum FillMethod { Horizontal, Vertical }
        public Sprite sprite;
        public FillMethod fillMethod;
        public Type type;
        float fill = 1f;
        // the engine keeps the fill between 0 and 1
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public void SetNativeSize()
        {
            if (sprite?.texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public SpriteState spriteState;
        /// <summary>
        /// This stub falls back to the object's own Image when the target graphic is not one, which
        /// Unity's getter does not do.
        /// </summary>
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>The engine's click: only an active, enabled and interactable button whose graphic takes touches calls its listeners.</summary>
        public bool Press()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy || (targetGraphic != null && !targetGraphic.raycastTarget)) return false;
            onClick.Invoke();
            return true;
        }
    }
}
