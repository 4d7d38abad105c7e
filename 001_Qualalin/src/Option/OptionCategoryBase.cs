/*
 * Runs one category page of option items laid out in a grid. Awake derives the row and column
 * counts from the GridLayoutGroup. Init maps each item's GameObject name to its list position and
 * redraws every item. SetIndex is the single path that moves the highlight and cursor, writes
 * values through the items and plays sounds. Directional input reaches it through ChangeItemIndex
 * and OnClickedItem, and items call back through GetIndex and SetIndex when their value changes.
 * Init must run before GetIndex, because the name map is created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using Qualalin.Common;
using Qualalin.Util;
using static Qualalin.Option.OptionMgrBase;

namespace Qualalin.Option
{
    public class OptionCategoryBase : MonoBehaviour
    {

        [SerializeField] private Category _category;

        public Category category
        {
            get { return _category; }
        }

        [SerializeField] protected OptionMgr mgr;

        /// <summary>
        /// Optional; when it is null, selection changes leave the cursor where it is.
        /// </summary>
        [SerializeField] protected Transform cursorTns;

        [SerializeField] protected GridLayoutGroup itemLayoutGroup;
        public GridLayoutGroup ItemLayoutGroup
        {
            get { return itemLayoutGroup; }
        }
        /// <summary>
        /// Awake overwrites the column and row counts when a layout group is assigned, and
        /// ChangeItemIndex wraps by their product only when both exceed one.
        /// </summary>
        [SerializeField] protected int layoutColCount;
        public int LayoutColCount
        {
            get { return layoutColCount; }
        }
        [SerializeField] protected int layoutRowCount;
        public int LayoutRowCount
        {
            get { return layoutRowCount; }
        }
        [SerializeField] protected GridLayoutGroup.Constraint layoutConstraint;
        public GridLayoutGroup.Constraint LayoutConstraint
        {
            get { return layoutConstraint; }
        }
        [SerializeField] protected List<OptionItemBase> items;
        public int ItemsCount { get { return items.Count; } }

        /// <summary>
        /// Index of the highlighted item. It is -1 while SetIndex(-1) runs, and Init then restores
        /// it from the return value.
        /// </summary>
        [SerializeField] public int itemIndex;

        /// <summary>
        /// Built by Init and null until then, so GetIndex must not be called earlier.
        /// </summary>
        private Dictionary<string, int> itemInfo;	// オブジェ名から番号を検出するクラス

        [SerializeField] protected ButtonHelp _buttonHelp;
        public ButtonHelp buttonHelp
        {
            get { return _buttonHelp; }
        }

        void Awake()
        {
            if (itemLayoutGroup == null) return;
            Debug.Log("itemLayoutGroup.constraintCount:"+ itemLayoutGroup.constraintCount);
            Debug.Log("itemLayoutGroup.constraint:" + itemLayoutGroup.constraint);
            Debug.Log("itemLayoutGroup.constraint:" + itemLayoutGroup.layoutPriority);
            layoutConstraint = itemLayoutGroup.constraint;
            // Both counts use ceiling division over the item count: with FixedColumnCount 3 and 7
            // items, rows = (7 + 3 - 1) / 3 = 3. Flexible layouts get 0 for both, which turns off
            // grid wrapping in ChangeItemIndex.
            switch(layoutConstraint)
            {
                case GridLayoutGroup.Constraint.FixedColumnCount:
                    layoutColCount = itemLayoutGroup.constraintCount;
                    layoutRowCount = (items.Count + layoutColCount - 1) / layoutColCount;
                    break;
                case GridLayoutGroup.Constraint.FixedRowCount:
                    layoutRowCount = itemLayoutGroup.constraintCount;
                    layoutColCount = (items.Count + layoutRowCount - 1) / layoutRowCount;
                    break;
                default:
                    layoutRowCount = 0;
                    layoutColCount = 0;
                    break;
            }
        }

        #region 初期化

        public virtual void Init(bool bActive, bool bInit = false)
		{
            // bInit resets the selection to the first item; otherwise the previous selection is
            // kept.
            itemIndex = (bInit != true) ? itemIndex : 0;
            itemInfo = new Dictionary<string, int>();
            // Item GameObject names must be unique, since Dictionary.Add throws on a duplicate
            // key.
            for (int a = items.Count, i = 0; i < a; i++)
            {
                itemInfo.Add(items[i].gameObject.name, i);
            }

            // SetIndex(-1) redraws every item with its stored value, highlights only the previous
            // selection and returns that previous index, so itemIndex ends where it started. The
            // cursor is not moved because -1 is out of range.
            itemIndex = SetIndex(-1);
            this.gameObject.SetActive(bActive);
		}

        protected virtual void CursotMove(int iIndex)
        {
            if (iIndex > -1 && iIndex < items.Count && cursorTns != null)
            {
                cursorTns.SetParent(items[iIndex].transform, false);
            }
        }
        #endregion

        #region アイテム操作

        /// <summary>
        /// アイテムの番号
        /// </summary>
        /// <param name="szGameObjectName"></param>
        /// <returns></returns>
        public virtual int GetIndex(string szGameObjectName)
        {
            if (itemInfo.ContainsKey(szGameObjectName) == true)
            {
                return itemInfo[szGameObjectName];
            }
            return -1;
        }

        /// <summary>
        /// アイテムにカーソルを設定する
        /// </summary>
        /// <param name="iIndex"></param>
        /// <param name="iValue"></param>
        /// <returns>最後に選択されたアイテム</returns>
        public virtual int SetIndex(int iIndex, int iValue = -1, bool bSePlay = false)
        {
            int lastItem = itemIndex;

            // A new index highlights that item and unhighlights the others with value -1, which
            // leaves their stored values untouched. An index of -1 instead refreshes every item
            // with its stored value.
            if (iIndex != itemIndex)
            {
                itemIndex = iIndex;
                for (int a = items.Count, i = 0; i < a; i++)
                {
                    // This is read before SetActive writes, so the sound choice compares the new
                    // value with the previous stored one.
                    int on = GetOptionValue(items[i].itemType, items[i].cid);
                    if (iIndex == -1 || i == iIndex)
                    {
                        bool b = true;
                        if (iIndex == -1) b = (i == lastItem) ? true : false;
                        items[i].SetActive(b, (iIndex < 0) ? on : iValue);

                        if (bSePlay == true)
                        {
                            string szSe;
                            if (iValue < 0)
                            {
                                szSe = "SSE_004";
                            }
                            else
                            {
                                szSe = (on == iValue) ? "SSE_004" : "SSE_000";
                            }
                            SoundUtil.Sse.Play(szSe);
                        }
                    }
                    else
                    {
                        items[i].SetActive(false, -1);
                    }
                }
                CursotMove(iIndex);
            }
            else
            {
                int on = GetOptionValue(items[itemIndex].itemType, items[itemIndex].cid);

                // VoiOut items ignore iValue and flip the stored value, 1 to 0 or 0 to 1, so
                // re-selecting such an item toggles it.
                if (items[itemIndex].itemValueType == OptionItemBase.ItemValueType.VoiOut)
                {
                    iValue = on ^ 1;
                }
                else if (iValue < 0)
                {
                    // Any other item re-selected without a value is left unchanged and plays no
                    // sound; the previous index is still returned.
                    return lastItem;
                }

                items[itemIndex].SetActive(true, iValue);

                // The sound plays only when the value actually changed.
                if (on != iValue)
                {
                    if (bSePlay == true)
                    {
                        SoundUtil.Sse.Play((on != iValue) ? "SSE_000" : "SSE_004");
                    }
				}
            }

            return lastItem;
        }

        /// <summary>
        /// アイテム選択を変更
        /// </summary>
        /// <param name="iDir">移動方向</param>
        public virtual void ChangeItemIndex(int iDir)
        {
            int iIndex = itemIndex;
            int iCount = 0;
            int iOffsetCount = 0;
            int a = items.Count;

            bool isStart = false;

            // In a real grid, steps larger than one in size, such as a whole row, wrap by rows *
            // columns instead of by the active item count.
            if (layoutRowCount > 1 && layoutColCount > 1)
            {
                iOffsetCount = layoutRowCount * layoutColCount;
                isStart = true;
            }


            // iCount counts items whose own active flag is set, and the clamp below keeps the
            // result within 0 to iCount - 1.
            for ( int i = 0; i < a; ++i)
            {
                if (items[i].gameObject.activeSelf == true) ++iCount;
            }

            // Steps by iDir until it lands on an active item, wrapping at either end. With 3
            // columns, 2 rows and 6 active items, 4 + 3 = 7 wraps to 1, and 1 - 3 = -2 wraps to 4.
            // With 5 active items, 2 + 3 = 5 wraps to -1, and the extra step gives 2.
            do
            {
                iIndex += iDir;

                if (iDir > 0 && iIndex >= iCount)
                {
                    
                    if (isStart && iDir > 1)
                    {
                        iIndex -= iOffsetCount;
                        if(iIndex<0)iIndex += iDir;
                    }
                    else
                    {
                        iIndex -= iCount;
                    }
                
                }

                else if (iDir < 0 && iIndex < 0)
                {
                    if (isStart && iDir < -1)
                    {
                        iIndex += iOffsetCount;
                        if(iIndex >= iCount)iIndex += iDir;
                    }
                    else
                    {
                        iIndex += iCount;
                    }
                }
            }
            while (!(items[iIndex].gameObject.activeSelf));

            if(iIndex < 0)
            {
                iIndex = 0;
            }
            else if(iIndex >= iCount)
            {
                iIndex = iCount-1;
            }

            // Routes through OnClickedItem, which asks SetIndex to play a sound.
            OnClickedItem(iIndex);
        }

        /// <summary>
        /// アイテムを選択したとき
        /// </summary>
        /// <param name="iIndex"> アイテムの番号</param>
        public void OnClickedItem(int iIndex)
        {
            // A value of -1 means no value change, so for the current item this does nothing
            // unless the item is VoiOut, which toggles.
            SetIndex(iIndex, -1, true);
        }

        /// <summary>
        /// 選択中アイテム内で、値の変更
        /// </summary>
        /// <param name="iDir"></param>
        virtual public void ChangeItemValue(int iDir)
        {
            // The item wraps its own value index and calls back into SetIndex through
            // OnClickedValue, which stores the value.
            items[itemIndex].ChangeItemValueIndex(iDir);
        }

        #endregion

		#region コールバック

		public void LanguageChange()
		{
            // A language item calls this after its new value has been stored.
            mgr.LanguageChange(false);
		}
		#endregion
	}
}
