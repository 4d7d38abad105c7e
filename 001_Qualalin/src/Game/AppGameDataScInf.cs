/*
 * Looks up per-script offset and end values for three areas (scrblk, txtmsg and branch), using the
 * script number directly as the table position. Each getter returns 0 for a number below zero or
 * at or above UsrDef.FILE_MAX_SCR, so a result of 0 can also mean out of range. The table needs at
 * least FILE_MAX_SCR rows for every in-range number to find a row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
	public class AppGameDataScInf : AppGameDataBase
	{
		[SerializeField]
		private List<Data> datas;

		public int GetScrBlkOfs(int iScrpt)
		{
			if (iScrpt < 0)
			{
				return 0;
			}
			if (iScrpt >= UsrDef.FILE_MAX_SCR)
			{
				return 0;
			}
			return datas[iScrpt].scrblk.ofs;
		}

		public int GetScrBlkMax(int iScrpt)
		{
			if (iScrpt < 0)
			{
				return 0;
			}
			if (iScrpt >= UsrDef.FILE_MAX_SCR)
			{
				return 0;
			}
			return datas[iScrpt].scrblk.max;
		}

		public int GetTxtMsgOfs(int iScrpt)
		{
			if (iScrpt < 0)
			{
				return 0;
			}
			if (iScrpt >= UsrDef.FILE_MAX_SCR)
			{
				return 0;
			}
			return datas[iScrpt].txtmsg.ofs;
		}

		public int GetTxtMsgMax(int iScrpt)
		{
			if (iScrpt < 0)
			{
				return 0;
			}
			if (iScrpt >= UsrDef.FILE_MAX_SCR)
			{
				return 0;
			}
			return datas[iScrpt].txtmsg.max;
		}

		public int GetBranchOfs(int iScrpt)
		{
			if (iScrpt < 0)
			{
				return 0;
			}
			if (iScrpt >= UsrDef.FILE_MAX_SCR)
			{
				return 0;
			}
			return datas[iScrpt].branch.ofs;
		}

		public int GetBranchMax(int iScrpt)
		{
			if (iScrpt < 0)
			{
				return 0;
			}
			if (iScrpt >= UsrDef.FILE_MAX_SCR)
			{
				return 0;
			}
			return datas[iScrpt].branch.max;
		}

		// データテーブル
		[System.Serializable]
		public class Info
		{
			/// <summary>
			/// With max, describes one area of a script. Both default to 0, the same value callers
			/// get for an out-of-range script.
			/// </summary>
			public int ofs;				// 先頭位置
			public int max;				// 最終位置

			public Info()
			{
				ofs = 0;
				max = 0;
			}
		}

		// データテーブル
		[System.Serializable]
		public class Data
		{
			public string scrpt;				// スクリプト名
			public Info scrblk;					// scrblk
			public Info txtmsg;					// txtmsg
			public Info branch;					// branch

			public Data()
			{
				scrpt = "";
				scrblk = new Info();
				txtmsg = new Info();
				branch = new Info();
			}
		}

	}
}
