// Stand-in for Unity's UnityEngine.UI.Graphic, Image, RawImage, Text and VertexHelper (plain: keeps values, builds vertices only when asked, nothing is drawn).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultGraphicMaterialValue;
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        public bool raycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public static Material defaultGraphicMaterial { get { return defaultGraphicMaterialValue ?? (defaultGraphicMaterialValue = new Material(Shader.Find("UI/Default"))); } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = rectTransform.rect;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        internal bool ContainsScreenPoint(Vector2 screen)
        {
            var canvas = GetComponentInParent<Canvas>();
            if (canvas == null || rectTransform == null) return false;
            canvas = canvas.rootCanvas;
            var p = canvas.ScreenToCanvas(screen);
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (var c in corners)
            {
                var l = canvas.transform.InverseTransformPoint(c);
                x0 = Mathf.Min(x0, l.x); y0 = Mathf.Min(y0, l.y); x1 = Mathf.Max(x1, l.x); y1 = Mathf.Max(y1, l.y);
            }
            return p.x >= x0 && p.x <= x1 && p.y >= y0 && p.y <= y1;
        }
    }

    public class VertexHelper
    {
        readonly List<Vector3> positions = new List<Vector3>();
        readonly List<Color> colors = new List<Color>();
        readonly List<Vector2> uvs = new List<Vector2>();
        readonly List<int> indices = new List<int>();
        public void Clear() { positions.Clear(); colors.Clear(); uvs.Clear(); indices.Clear(); }
        public void AddVert(Vector3 position, Color color, Vector2 uv0) { positions.Add(position); colors.Add(color); uvs.Add(uv0); }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        public void SetNativeSize()
        {
            if (sprite == null) return;
            var rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = sprite.rect.size * (100f / sprite.pixelsPerUnit);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Text : Graphic
    {
        static readonly Regex tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");
        [SerializeField] protected string m_Text = "";
        public Font font;
        public int fontSize = 14;
        public float lineSpacing = 1f;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        string[] Lines() { return tags.Replace(m_Text, "").Split('\n'); }
        public virtual float preferredWidth
        {
            get { float w = 0f; foreach (var line in Lines()) w = Mathf.Max(w, Width(line, fontSize)); return w; }
        }
        /// <summary>
        /// This stub estimates width: half the size per character below U+2000, else the full size.
        /// For example, "abc" at 14 gives 21. Unity measures the font's glyphs.
        /// </summary>
        internal static float Width(string s, int size)
        {
            float w = 0f;
            foreach (char ch in s) w += ch < 0x2000 ? size * 0.5f : size;
            return w;
        }
        /// <summary>
        /// This stub gives lines × fontSize × lineSpacing, so two lines at 14 give 28. It does not
        /// use the font's line height.
        /// </summary>
        public virtual float preferredHeight { get { return m_Text.Length == 0 ? 0f : Lines().Length * fontSize * lineSpacing; } }
    }
}
