/*
 * Declares only inspector-edited settings for a voice option category on top of
 * OptionCategoryBase: an icon path and file, a speaker file, a VID game-data asset, a list of CID
 * strings to convert, and two start indexes. No method in this class reads them.
 */
using Qualalin.Game;
using Qualalin.Lib;

using DG.Tweening;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Playables;
using UnityEngine.UI;
using NaughtyAttributes;

namespace Qualalin.Option
{
    public class OptionCategoryVoice : OptionCategoryBase
    {
        // 基本設定
        //--------------------------------------------------
        [SerializeField, Header("データ設定用")]
        private string iconPath;
        [SerializeField]
        private string iconFile;

        [SerializeField]
        private string speakerFile;

        [SerializeField]
        private OptionGameDataVID gamedataVID;

        #region //イレギュラーCID名リスト
        [SerializeField, InfoBox("MAXなど変換したいCIDのリスト（例 MAX,SER）", EInfoBoxType.Normal)]
        private List<string> illegalCidStr;
        #endregion //イレギュラーCID名リスト

        #region //ボイス開始時のインデックス位置
        /// <summary>
        /// The two start indexes are plain serialized ints with no range check here, so their valid
        /// range depends on whatever reads them.
        /// </summary>
        [SerializeField]
        private int vidStartIndex;
        [SerializeField]
        private int langTextStartIndex;
        #endregion //ボイス開始時のインデックス位置
        //--------------------------------------------------
    }
}
