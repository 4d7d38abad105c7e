/*
 * Holds the inspector-set sprites and captions for a thumbnail scroller, read by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Util
{
    /// <summary>サムネ表示の画像データ</summary>
    public class ScrollImageDatas : MonoBehaviour
    {
        [SerializeField]
        private List<Sprite> sprtList;

        [SerializeField, TextArea(1, 6)]
        private List<string> textList;


        /// <summary>画像数</summary>
        public int GetDataMax()
        {
            // The count comes from the sprite list only; the caption list may be shorter.
            return sprtList.Count;
        }

        /// <summary>画像取得</summary>
        public Sprite GetSprite(int iIndex)
        {
            // Indices at or past the end give null instead of throwing; GetText does the same for
            // captions.
            if (iIndex >= sprtList.Count) return null;

            return sprtList[iIndex];
        }

        /// <summary>テキスト取得</summary>
        public string GetText(int iIndex)
        {
            if (iIndex >= textList.Count) return null;

            return textList[iIndex];
        }
    }//class

}
