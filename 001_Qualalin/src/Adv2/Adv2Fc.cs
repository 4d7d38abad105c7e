/*
 * Shows a face graphic through a RawImage by cropping one texture to a sub-area given in pixels by
 * serialized look entries. On Awake the first entry's body area becomes the RawImage's normalized
 * uvRect, so only that region of the texture is drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Qualalin.Adv2
{
    public class Adv2Fc : MonoBehaviour
    {
        [System.Serializable]
        public class FcLookInfo
        {
            public string defName;
            public int defIndx;
            public float texW;
            public float texH;
            public Qualalin.Game.PatiPaku.LookInfo body;
            public Qualalin.Game.PatiPaku.LookInfo eye;
            public Qualalin.Game.PatiPaku.LookInfo mouth;

            /// <summary>
            /// Zero-filled body, eye and mouth regions keep the three LookInfo fields non-null for
            /// entries created in code, and defIndx starts at -1.
            /// </summary>
            public FcLookInfo()
            {
                defName = "";
                defIndx = -1;
                this.body = new Qualalin.Game.PatiPaku.LookInfo(0, 0, 0, 0, 0, 0, 0, 0);
                this.eye = new Qualalin.Game.PatiPaku.LookInfo(0, 0, 0, 0, 0, 0, 0, 0);
                this.mouth = new Qualalin.Game.PatiPaku.LookInfo(0, 0, 0, 0, 0, 0, 0, 0);
            }
        }
        [SerializeField, Header("Data")]
        private List<FcLookInfo> fcLookInfos;

        [SerializeField, Header("RawImage")]
        private RawImage rawImage;
        [SerializeField]
        private Rect bodyRect;

        //デバッグ用
        [SerializeField]
        private int dbgLookIndx;

        [SerializeField, Header("")]
        private CanvasGroup canvasGroup;

        void Awake()
        {
            SetBodyRect();
        }

        /// <summary>
        /// 胴体スライドの設定
        /// </summary>
        private void SetBodyRect(int iIndex = 0)
        {
            // A negative index collapses the uvRect to zero size, so no texture area is sampled.
            if (iIndex < 0)
            {
                this.bodyRect.width = 0;
                this.bodyRect.height = 0;
                this.bodyRect.x = 0;
                this.bodyRect.y = 0;
            }
            else
            {
                // An index past the end falls back to the first entry instead of throwing.
                if (iIndex >= fcLookInfos.Count)
                    iIndex = 0;

                this.bodyRect.width = this.fcLookInfos[iIndex].body.w / this.fcLookInfos[iIndex].texW;
                this.bodyRect.height = this.fcLookInfos[iIndex].body.h / this.fcLookInfos[iIndex].texH;
                this.bodyRect.x = this.fcLookInfos[iIndex].body.x / this.fcLookInfos[iIndex].texW;
                // Pixel y counts from the top while UV y counts from the bottom, so the top edge
                // is flipped and the height subtracted; e.g. texH 256, body.y 64, body.h 128 gives
                // height 0.5 and y = 1 - 0.25 - 0.5 = 0.25.
                this.bodyRect.y = 1 - (this.fcLookInfos[iIndex].body.y / this.fcLookInfos[iIndex].texH) - bodyRect.height;
            }

            this.rawImage.uvRect = this.bodyRect;
        }

    }
}
