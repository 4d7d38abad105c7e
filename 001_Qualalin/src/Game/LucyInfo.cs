using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Game
{
    /// <summary>
    /// ルーシー1枚分の表示情報.
    /// </summary>
    public class LucyInfo
    {
        [System.Serializable]
        public class ScrollRatio
        {
            public float x;
            public float y;
            /// <summary>
            /// Starts at 0.5 on both axes, the same value Clear restores, so a new ratio and a
            /// cleared one agree.
            /// </summary>
            public ScrollRatio()
            {
                Clear();
            }
            public void Clear()
            {
                x = 0.5f;
                y = 0.5f;
            }
            /// <summary>
            /// Copies the two values, not the reference; a null argument throws
            /// NullReferenceException.
            /// </summary>
            public void Copy(ScrollRatio scrollRatio)
            {
                x = scrollRatio.x;
                y = scrollRatio.y;
            }
        }

        public Lucy.Type type;
        public RectTransform rect;          //配置(Info).
        public RawImage rawimg;             //表示中.
        public CanvasGroup group;
        public PatiPaku patipaku;
        public RawImage oldimg;             //フェード中の前画像.
        public CanvasGroup oldgroup;
        public RectTransform rgba0;         //色(r,g)の保持.
        public RectTransform rgba1;         //色(b,a)の保持.
        public bool visible;
        public string fileName = "";
        public string lookDef = "";
        public int lookIndex = -1;
        public Texture2D nextTex;           //次のフェードで表示.
        public bool dirty;
    }
}
