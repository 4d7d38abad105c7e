/*
 * Adds a title and a canvas to the bundled animation; Init points the canvas at Camera.main and
 * sets the title text.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Qualalin.Util
{
    public class BundleAnimaChapIntro : BundleAnimaBase
    {
        [SerializeField]
        private Text title;
        [SerializeField]
        private Canvas canvas;

        public void Init(string title)
        {
            canvas.worldCamera = Camera.main;
            this.title.text = title;
        }
    }
}
