/*
 * Maps a script name and a label to the label's position in that script's label list. GetScrblks
 * passes the script number and that position on to Adv2.Adv2.GetScrblks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Qualalin.Adv2;

namespace Qualalin.Game
{
	public class AppGameDataScLbl : AppGameDataBase
	{
		[SerializeField]
		private List<Data> datas;

		public int GetLabelIndex(string szScript, string szLabel)
		{
			Data dat = datas.Find(x => x.script == szScript);
			int ret = -1;
			if (dat != null)
			{
				// A leading "SCR_" is stripped before the search, so "SCR_xyz" and "xyz" find the
				// same entry. An unknown script or label gives -1.
				if (szLabel.StartsWith("SCR_"))
				{
					szLabel = szLabel.Substring(4, (szLabel.Length - 4));
				}
				ret = dat.labels.FindIndex(x => x == szLabel);
			}
			return ret;
		}

		/// <summary>
		/// 渡されたスクリプトラベルを【スクリプトブロック配列名に変換】して情報を返す。
		/// </summary>
		public bool GetScrblks(string szScript, string szLabel)
		{
			int scrpt = UsrDef.IntParse("SC", szScript);
			int label = GetLabelIndex(szScript, szLabel);
			return Adv2.Adv2.GetScrblks(scrpt, label);
		}

		// データテーブル
		[System.Serializable]
		public class Data
		{
			public string script;					// スクリプト名
			public List<string> labels;				// スクリプトラベル[ (start !)付き全部いれる ]

			public Data()
			{
				script = "";
				labels = new List<string>();
			}
		}
	}
}
