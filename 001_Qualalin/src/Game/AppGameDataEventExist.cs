/*
 * Marks a character's drama as not existing when the current chapter progress no longer supports
 * it. Check walks every row for the current chaprun. For rows that have a scenario index, it
 * either compares the chapter's main character or tests whether the scenario has been read, and
 * sets the row's character to Exist.NG on a mismatch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
	public class AppGameDataEventExist : AppGameDataBase
	{
		[SerializeField]
		private List<Data> datas;

		/// <summary>
		/// nエピソードの選択肢キャラが、既読シナリオのメインキャラと異なる場合は、
		/// そのキャラのドラマを未読に(クリアする)
		/// </summary>
		public void Check()
		{
			int i, max;
			int scidx;
			max = datas.Count;
			for (i = 0; i < max; i++)
			{
				if (datas[i].chaprun == QualalinGame.Instance.gbal.note.chaprun)
				{
					scidx = datas[i].scidx;
					// Rows with a negative scidx, such as the constructor default of -1, are
					// skipped. Indices 0 to 20 are used as slots in maincid, and larger ones as
					// scenario read flags.
					if (scidx >= 0)
					{
						if (scidx <= 20)
						{		// ロードシナリオの場合は、メインキャラとの比較を行う
							if (QualalinGame.Instance.gbal.param.maincid[scidx] != datas[i].chrid)
							{
								QualalinGame.Instance.gbal.param.SetStatusExist(datas[i].chrid, PrjAssign.Exist.NG);	// 更新は、セーブはしていない
							}
						}
						else
						{
							if (QualalinGame.Instance.gbal.scripts.Get(scidx) == false)
							{	// 既読シナリオの存在チェック
								QualalinGame.Instance.gbal.param.SetStatusExist(datas[i].chrid, PrjAssign.Exist.NG);
							}
						}
					}
				}
			}
		}

		[System.Serializable]
		public class Data
		{
			public PrjAssign.Chaprun chaprun;	// 章
			public PrjAssign.idCHR chrid;		// キャラID
			public string scrpt;				// シナリオ名[kh_usr_scrolling.txt でID付けしている名前]
			public int scidx;					// シナリオID(加工)

			public Data()
			{
				chaprun = PrjAssign.Chaprun.START;
				chrid = PrjAssign.idCHR.NON;
				scrpt = "";
				scidx = -1;
			}

			public Data(PrjAssign.Chaprun eChaprun, PrjAssign.idCHR eidCHR, string szScrpt, int iScIdx)
			{
				chaprun = eChaprun;
				chrid = eidCHR;
				scrpt = szScrpt;
				scidx = iScIdx;
			}

		}

	}
}
