/*
 * Draws one option row in two phases, 0 for unselected and 1 for selected, which index the frame
 * sprites, the title frame sprites and the text colours; each of those lists needs at least two
 * entries. Values are not written directly. ChangeItemValueIndex wraps the value position and
 * calls OnClickedValue, which hands the row's index and value to the owning category's SetIndex.
 * SetIndex then calls back into SetActive to store the value and redraw the row. Subclasses
 * override SetActive to redraw their value markers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

namespace Qualalin.Option
{
    public class OptionItemBase : MonoBehaviour
    {
        public enum ItemType
        {
            BgmVol = 0,
            NseVol,
            SseVol,
            VoiVol,
            MsgSpd,
            MsgAutoSpd,
            SkipMode,
            AutoSave,
            ChrVoiOut,
            ChrVoiVol,
            Language,
            ScreenMode
        }

        public enum ItemValueType
        {
            Memori = 0,
            Select,
            VoiOut,
        }

        [SerializeField] protected OptionCategoryBase categoryBase;

        /// <summary>
        /// Passed together with itemType on every read and write of the stored option value.
        /// </summary>
        [SerializeField] protected int _cid = -1;
        public int cid
        {
            get { return _cid; }
        }

        [SerializeField] protected ItemType _itemType;
        public ItemType itemType
        {
            get { return _itemType; }
        }

        /// <summary>
        /// VoiOut makes the category toggle the value when this row is re-selected.
        /// </summary>
        [SerializeField] protected ItemValueType _itemValueType;
        public ItemValueType itemValueType
        {
            get { return _itemValueType; }
        }

        [SerializeField] protected Image frameImg;
        [SerializeField] protected List<Sprite> frameSprt;

        [SerializeField] private Image titleFrameImg;
        [SerializeField] protected List<Sprite> titleFrameSprt;

        [SerializeField] protected Text titleTxt;
        [SerializeField] protected List<Color> textColor;

        [SerializeField] protected List<OptionItemValue> itemValue;
        /// <summary>
        /// Position of the current value; SetActive updates it and ChangeItemValueIndex steps it.
        /// </summary>
        [SerializeField] protected int valueIndex;

        [SerializeField, InfoBox("選択中に表示するオブジェクト", EInfoBoxType.Normal)] protected List<GameObject> choosingObjs;

        /// <summary>
        /// 選択状態の設定
        /// </summary>
        /// <param name="bActive"></param>
        public virtual void SetActive(bool bActive, int iValue)
        {
            int iPhase = (bActive != false) ? 1 : 0;

            if (frameImg != null)
            {
                frameImg.sprite = frameSprt[iPhase];
            }
            titleTxt.color = textColor[iPhase];

            if (titleFrameImg != null)
            {
                titleFrameImg.sprite = titleFrameSprt[iPhase];
            }

            // A value of -1 means a redraw only; any other value becomes valueIndex and is written
            // through OptionMgrBase.SetOptionValue.
            if (iValue > -1)
            {
                valueIndex = iValue;
                OptionMgrBase.SetOptionValue(itemType, this._cid, iValue);
            }

            SetActiveChoosingObjs(bActive, iValue);
        }
 
        /// <summary>
        /// 値の選択中インデックスの変更
        /// </summary>
        /// <param name="iDir">移動方向</param>
        public virtual void ChangeItemValueIndex(int iDir)
        {
            int icnt = itemValue.Count;
            // Wraps within 0 to count - 1: with three values, 2 + 1 becomes 0 and 0 - 1 becomes 2.
            valueIndex += iDir;

            if (valueIndex < 0)
            {
                valueIndex = icnt - 1;
            }
            else if (valueIndex >= icnt)
            {
                valueIndex = 0;
            }
            OnClickedValue(valueIndex);
        }

        /// <summary>
        /// 値をクリックしたとき
        /// </summary>
        /// <param name="iValue"></param>
        public virtual void OnClickedValue(int iValue)
        {
            // The row finds its own index by GameObject name, so its name must match the key the
            // category built in Init.
            int index = categoryBase.GetIndex(this.gameObject.name);
            categoryBase.SetIndex(index, iValue, true);
            // LanguageChange runs after SetIndex has stored the new value.
            if(itemValueType == ItemValueType.Select && itemType == ItemType.Language)
            {
                categoryBase.LanguageChange();
            }     
        }
        /// <summary>
        /// 子オブジェクトの表示/非表示
        /// </summary>
        /// <param name="bActive"></param>
        protected virtual void SetActiveChoosingObjs(bool bActive, int iValue)
		{
            if( choosingObjs != null)
            {
                for (int a = choosingObjs.Count, i = 0; i < a; i++)
                {
                    // Choosing objects are visible only while the row is selected.
                    choosingObjs[i].SetActive(bActive);
                }
            }
        }
    }
}
