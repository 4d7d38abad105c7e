/*
 * Tells whether characters can be talked to in the current chaprun, using per-chapter lists of
 * allow flags. Check tests the character selected by note.renka1, and CheckChrSts reads one flag
 * directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
	public class AppGameDataTalkSuz : AppGameDataBase
	{
		private const int TALK_SUZ_CHR_MAX = 0x0a;	// 10
		[SerializeField]
		private List<Data> datas;

		/// <summary>
		/// 現在の章で、連花１のキャラが会話可能かどうかを返す。
		/// </summary>
		public bool Check()
		{
			// renka1 must be 1 to 10. Flag j stands for renka1 value j+1, so renka1 = 3 reads
			// chrsts[2]. Any row for the current chaprun with that flag set gives true.
			if (((int)QualalinGame.Instance.gbal.note.renka1 < 1) ||
				(TALK_SUZ_CHR_MAX < (int)QualalinGame.Instance.gbal.note.renka1))
			{
				return false;
			}

			int i, max;
			max = datas.Count;
			for (i = 0; i < max; i++)
			{
				if (datas[i].chaprun == QualalinGame.Instance.gbal.note.chaprun)
				{
					int chrst = (int)QualalinGame.Instance.gbal.note.renka1;
					int flSt = 1;		// 調整用フラグ開始位置
					int chMx = datas[i].chrsts.Count;
					for (int j = 0; j < chMx; j++)
					{
						if (datas[i].chrsts[j] && ((j + flSt) == chrst))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Only the first row for the current chaprun is read, and the index is not range-checked.
		/// Returns false when no row matches.
		/// </summary>
		public bool CheckChrSts(int iChrStsIdx)
		{
			int i, max;
			max = datas.Count;
			for (i = 0; i < max; i++)
			{
				if (datas[i].chaprun == QualalinGame.Instance.gbal.note.chaprun)
				{
					return datas[i].chrsts[iChrStsIdx];
				}
			}
			return false;
		}

		[System.Serializable]
		public class Data
		{
			public PrjAssign.Chaprun chaprun;	// チャプラン世界
			public List<bool> chrsts;			// 鈴花以外の可不可情報

			public Data()
			{
				chaprun = PrjAssign.Chaprun.CHAP_NONE;
				chrsts = new List<bool>();
			}
		}

	}
}
