/*
 * Holds a serialized list of entries, each carrying a character id, with a membership test and a
 * lookup from list position to id.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Util;
using System;
using static Qualalin.Game.PrjAssign;
using System.Linq;
using UnityEngine.Events;

namespace Qualalin.Option
{
	/// <summary>
	/// 【VID限定】オプション画面のセーブデータ
	/// </summary>
	public class OptionGameDataVID : AppGameDataBase
	{

		[System.Serializable]
		public class Data
		{
			public idCHR cid;		// キャラID

			public Data()
			{
				cid = idCHR.NON;
			}
		}

        [SerializeField] private List<Data> datas;

		/// <summary>
		/// データの存在確認
		/// </summary>
		public bool Exist(idCHR eidCHR)
		{
			if ((datas.FindIndex(x => x.cid == eidCHR)) >= 0) return (true);
			return (false);
		}

		/// <summary>
		/// 　インデックスから識別コードを返す
		/// </summary>
		public idCHR GetId(int iIndex)
		{
			// A negative position gives NON and a position past the end gives SER, so every call
			// returns an id.
			if (iIndex < 0) return idCHR.NON;
			if (iIndex < datas.Count) return datas[iIndex].cid;
			return idCHR.SER;
		}
	}
}
