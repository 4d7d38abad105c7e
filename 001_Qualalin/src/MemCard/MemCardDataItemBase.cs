/*
 * Draws one save-slot row: its number, its selected or unselected colours, and either an
 * empty-slot label or the chapter, name and play time from a note entry. Init sets all of these in
 * one pass, while the list calls DrawSelect alone when only the selection moves. OnData records
 * whether the note counts as filled, which the save and load checks read through the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Qualalin.Game;

namespace Qualalin.MemCard
{
	public class MemCardDataItemBase : MonoBehaviour
	{
		//----------------------------------------------------------
		//インスペクター

		[SerializeField]
		protected Language language;

		[SerializeField]
		protected List<Sprite> bgSprt;

		[SerializeField]
		protected List<Color> fontColor;

		[SerializeField]
		protected Text noDataTxt;

		[SerializeField]
		protected GameObject onDataObj;

		[SerializeField]
		protected Image bgImg;

		[SerializeField]
		protected Text noTxt;

		[SerializeField]
		protected Text titleTxt;

		[SerializeField]
		protected Text nameTxt;

		[SerializeField]
		protected Text timeTxt;

		//----------------------------------------------------------
		//ゲッター

		[SerializeField]
		private int slotNo;
		public int SlotNo {get{return this.slotNo;}}

		[SerializeField]
		private bool onData;
		public bool OnData {get{return this.onData;}}

		//----------------------------------------------------------
		//変数

		[SerializeField]
		protected const int		PLAY_TIME_MAX				= 99;		//プレイ時間の最大 - X:59=99:59 -

		//----------------------------------------------------------
		//継承 リソース

		public virtual void Init(int iSlt, int iNo, PrjNote cPrjNote, MemCardDataBase.SelectState eSelect)
		{
			this.slotNo = iSlt;
			this.DrawDataNo(iNo);
			this.DrawSelect(eSelect);
			this.DrawData(cPrjNote);
			this.SetNoData(cPrjNote);
        }

		protected virtual void DrawDataNo(int iSlt)
		{
			// Displayed numbers are one-based with two digits: 0 shows 01, 13 shows 14.
			this.noTxt.text = (iSlt + 1).ToString("D2");
		}

		public virtual void DrawSelect(MemCardDataBase.SelectState eSelect)
		{
			// eSelect is used as a list index, so fontColor and bgSprt need an entry for each
			// SelectState value below Max.
			this.noDataTxt.color = this.fontColor[(int)eSelect];
			this.noTxt.color = this.fontColor[(int)eSelect];
			this.titleTxt.color = this.fontColor[(int)eSelect];
			this.nameTxt.color = this.fontColor[(int)eSelect];
			this.timeTxt.color = this.fontColor[(int)eSelect];

			this.bgImg.sprite = this.bgSprt[(int)eSelect];
		}

		public virtual void DrawData(PrjNote cPrjNote)
		{
			// A play time of zero or less marks an empty slot; the text fields keep their old
			// content but are hidden along with the on-data object.
			if(cPrjNote.playtime <= 0)
			{
				this.noDataTxt.gameObject.SetActive(true);
				this.onDataObj.SetActive(false);
				return;
			}
			this.titleTxt.text = (int)cPrjNote.chapter + "章" + (int)cPrjNote.chaprun +"部";
            // Family and given name are joined with no separator.
            this.nameTxt.text = cPrjNote.lname + cPrjNote.fname;
			this.timeTxt.text = this.GetDataPlayTime(cPrjNote.playtime);
			this.noDataTxt.gameObject.SetActive(false);
			this.onDataObj.SetActive(true);
		}

		public virtual void DrawNoData(int iNo, MemCardDataBase.SelectState eSelect)
		{
			this.DrawDataNo(iNo);
			this.DrawSelect(eSelect);
			this.noDataTxt.gameObject.SetActive(true);
			this.onDataObj.SetActive(false);
		}

		public virtual void SetNoData(PrjNote cPrjNote)
		{
			// This uses the same empty check as DrawData, so the displayed state and OnData agree.
			if(cPrjNote.playtime <= 0)
			{
				this.onData = false;
				return;
			}
			this.onData = true;
		}

		//----------------------------------------------------------

		protected virtual string GetDataPlayTime(int iTime)
		{
			// iTime is in seconds, and hours above the cap display as 99:59. Example: 7384 gives 2
			// hours and 123 minutes, 123 % 60 = 3, so the result is 02:03.
			int arg1 = iTime / 60 / 60;     //時
			int arg2 = 0;                    //分
			int argnum = 1;
			if(MemCardDataItemBase.PLAY_TIME_MAX < arg1)
			{
				arg1 = MemCardDataItemBase.PLAY_TIME_MAX;
				arg2 = 59;
			}
			else
			{
				arg2 = ((iTime / 60) % 60);
			}
			// Counts the digits of the cap: 99 gives argnum 2, so hours pad to two places.
			for(int i = MemCardDataItemBase.PLAY_TIME_MAX; 10 <= i;i /= 10)
			{
				argnum++;
			}
			return arg1.ToString ("D"+argnum) + ":" + arg2.ToString ("D2");
		}
	}
}
