// Stand-in for Unity's UnityEngine.UI.ScrollRect (plain: normalized position moves the content against the viewport, drags move it by the pointer delta).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public float elasticity = 0.1f;
        public Scrollbar verticalScrollbar;
        bool dragging;

        public float verticalNormalizedPosition
        {
            get
            {
                Bounds(out var vMin, out var vMax, out var cMin, out var cMax);
                float hidden = (cMax.y - cMin.y) - (vMax.y - vMin.y);
                if (hidden <= 0f) return vMin.y > cMin.y ? 1f : 0f;
                return (vMin.y - cMin.y) / hidden;
            }
            set
            {
                if (content == null) return;
                Bounds(out var vMin, out var vMax, out var cMin, out var cMax);
                float hidden = (cMax.y - cMin.y) - (vMax.y - vMin.y);
                var p = content.localPosition;
                p.y += vMin.y - value * hidden - cMin.y;
                content.localPosition = p;
                if (verticalScrollbar != null) verticalScrollbar.value = value;
            }
        }

        void Bounds(out Vector2 vMin, out Vector2 vMax, out Vector2 cMin, out Vector2 cMax)
        {
            var view = viewport != null ? viewport : transform as RectTransform;
            var r = view.rect;
            vMin = new Vector2(r.xMin, r.yMin); vMax = new Vector2(r.xMax, r.yMax);
            cMin = vMin; cMax = vMin;
            if (content == null) return;
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);
            cMin = new Vector2(float.MaxValue, float.MaxValue); cMax = new Vector2(float.MinValue, float.MinValue);
            foreach (var c in corners)
            {
                var l = view.InverseTransformPoint(c);
                cMin = Vector2.Min(cMin, new Vector2(l.x, l.y)); cMax = Vector2.Max(cMax, new Vector2(l.x, l.y));
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { dragging = IsActive(); }
        /// <summary>
        /// Content follows the pointer with no bounds or elasticity. Unity's default Elastic
        /// movement pulls content back past its edges.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || content == null) return;
            var canvas = GetComponentInParent<Canvas>();
            var d = eventData.delta / (canvas != null && canvas.rootCanvas.scaleFactor > 0f ? canvas.rootCanvas.scaleFactor : 1f);
            var p = content.localPosition;
            if (horizontal) p.x += d.x;
            if (vertical) p.y += d.y;
            content.localPosition = p;
        }
        public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; }
    }
}
