// Stand-in for Unity's Canvas, CanvasGroup, RenderMode and UnityEngine.UI.CanvasScaler (plain: keeps values, CanvasScaler sets Canvas.scaleFactor, nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceCamera = 1 }

    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// Defaults to 0, which has no name in this stub. In Unity, 0 is ScreenSpaceOverlay.
        /// </summary>
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public float normalizedSortingGridSize = 0.1f;
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        public float scaleFactor = 1f;

        public Canvas rootCanvas
        {
            get { var all = GetComponentsInParent<Canvas>(true); return all.Length > 0 ? all[all.Length - 1] : this; }
        }

        internal Vector2 ScreenToCanvas(Vector2 screen)
        {
            var centre = new Vector2(Screen.width, Screen.height) * 0.5f;
            return (screen - centre) / (scaleFactor > 0f ? scaleFactor : 1f);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float alphaValue = 1f;
        public float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ScaleWithScreenSize = 1 }
        public enum ScreenMatchMode { Expand = 1, Shrink }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;
        public float scaleFactor = 1f;

        void Update()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null) return;
            if (uiScaleMode != ScaleMode.ScaleWithScreenSize) { canvas.scaleFactor = scaleFactor; return; }
            float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
            switch (screenMatchMode)
            {
                case ScreenMatchMode.Expand: canvas.scaleFactor = Mathf.Min(w, h); break;
                case ScreenMatchMode.Shrink: canvas.scaleFactor = Mathf.Max(w, h); break;
                default: canvas.scaleFactor = System.MathF.Pow(2f, Mathf.Lerp(System.MathF.Log2(w), System.MathF.Log2(h), matchWidthOrHeight)); break;
            }
        }
    }
}
