// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem with a small mouse pass, event data, handler interfaces, EventTrigger; plain: keeps the selection, raycasts UI rects).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public Vector2 delta;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        public static EventSystem current
        {
            get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; }
            set { if (value != null && systems.Remove(value)) systems.Insert(0, value); }
        }

        GameObject selected;
        bool selecting;
        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selecting || this.selected == selected) return;
            selecting = true;
            this.selected = selected;
            if (selected != null)
                foreach (var h in selected.GetComponents<ISelectHandler>()) h.OnSelect(new BaseEventData(this));
            selecting = false;
        }

        public bool IsPointerOverGameObject() { return RaycastUI(Input.mousePosition) != null; }

        internal static GameObject RaycastUI(Vector2 screen)
        {
            GameObject hit = null;
            List<int> top = null;
            foreach (Graphic g in FindObjectsOfType(typeof(Graphic)))
            {
                if (!g.raycastTarget || !g.ContainsScreenPoint(screen) || BlockedByGroup(g.transform)) continue;
                var path = new List<int>();
                for (var t = g.transform; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
                // This stub picks the topmost hit by hierarchy order alone and needs no
                // GraphicRaycaster. Unity ranks hits per canvas by sorting order and depth.
                if (top == null || Later(path, top)) { top = path; hit = g.gameObject; }
            }
            return hit;
        }
        static bool Later(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++) if (a[i] != b[i]) return a[i] > b[i];
            return a.Count > b.Count;
        }
        static bool BlockedByGroup(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var cg = t.GetComponent<CanvasGroup>();
                if (cg != null && cg.enabled && !cg.blocksRaycasts) return true;
            }
            return false;
        }

        GameObject hover, press;
        IEventSystemHandler drag;
        bool dragging;
        Vector2 pressPos, lastPos;

        static T Find<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
                foreach (var h in t.GetComponents<T>())
                    if (!(h is Behaviour b) || b.isActiveAndEnabled) return h;
            return null;
        }

        protected virtual void Update()
        {
            if (current != this) return;
            Vector2 pos = Input.mousePosition;
            var data = new PointerEventData(this) { position = pos, delta = pos - lastPos };
            lastPos = pos;
            var hit = RaycastUI(pos);
            // This stub sends enter only to the new hover. Unity also sends OnPointerExit to the
            // object left.
            if (hit != hover) { hover = hit; Find<IPointerEnterHandler>(hit)?.OnPointerEnter(data); }
            if (Input.GetMouseButtonDown(0))
            {
                press = hit; pressPos = pos; dragging = false;
                Find<IPointerDownHandler>(hit)?.OnPointerDown(data);
                drag = Find<IBeginDragHandler>(hit) as IEventSystemHandler ?? Find<IDragHandler>(hit);
                SetSelectedGameObject((Find<ISelectHandler>(hit) as Component)?.gameObject);
            }
            if (Input.GetMouseButton(0) && drag != null)
            {
                if (!dragging && (pos - pressPos).magnitude >= 10f) { dragging = true; (drag as IBeginDragHandler)?.OnBeginDrag(data); }
                if (dragging && data.delta != Vector2.zero) (drag as IDragHandler)?.OnDrag(data);
            }
            if (Input.GetMouseButtonUp(0))
            {
                Find<IPointerUpHandler>(press)?.OnPointerUp(data);
                if (dragging) (drag as IEndDragHandler)?.OnEndDrag(data);
                else if (press != null && hit == press) Find<IPointerClickHandler>(hit)?.OnPointerClick(data);
                press = null; drag = null; dragging = false;
            }
        }

        protected override void OnEnable() { systems.Add(this); }
        protected override void OnDisable() { systems.Remove(this); }
    }

    public class EventTrigger : MonoBehaviour { }
}
