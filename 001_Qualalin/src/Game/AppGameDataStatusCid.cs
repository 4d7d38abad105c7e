/*
 * Maps status slots to character ids in both directions. GetId returns the id at a slot, or
 * idCHR.BEG outside the list. GetIdx returns the first slot holding the id, or -1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
	public class AppGameDataStatusCid : AppGameDataBase
	{
		[SerializeField]
		private List<PrjAssign.idCHR> datas;

		public PrjAssign.idCHR GetId(int iTblIdx)
		{
			if ((-1 < iTblIdx) && (iTblIdx < datas.Count))
			{
				return datas[iTblIdx];
			}
			return PrjAssign.idCHR.BEG;
		}

		public int GetIdx(PrjAssign.idCHR eidCHR)
		{
			int i;
			int max = datas.Count;
			for (i = 0; i < max; i++)
			{
				if (datas[i] == eidCHR)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
