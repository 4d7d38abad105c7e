/*
 * Tells whether any talk draw value for a chapter is switched on, where each chapter's draw data
 * is a list of integer lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
	public class AppGameDataTalkData : AppGameDataBase
	{
		[SerializeField]
		private List<TalkData> datas;

		public bool CheckTalkDraw(int nowChap)
		{
			// nowChap indexes the table directly, not by the chapter field, and must be in range.
			// The result is true as soon as any value equals 1: {{0,0},{0,1}} gives true.
			int dataIndex = 0;
			int numIndex = 0;
			int dataMax = datas[nowChap].talkDraw.Count;
			for (dataIndex = 0; dataIndex < dataMax; dataIndex++)
			{
				int numMax = datas[nowChap].talkDraw[dataIndex].drawNum.Count;
				for (numIndex = 0; numIndex < numMax; numIndex++)
				{
					if (datas[nowChap].talkDraw[dataIndex].drawNum[numIndex] == 1)
					{
						return true;
					}
				}
			}
			return false;
		}

		[System.Serializable]
		public class TalkData
		{
			public int chapter;
			public List<DrawList> talkDraw;

			public TalkData()
			{
				chapter = 0;
				talkDraw = new List<DrawList>();
			}
		}

		[System.Serializable]
		public class DrawList
		{
			public List<int> drawNum;

			public DrawList()
			{
				drawNum = new List<int>();
			}
		}

	}
}
