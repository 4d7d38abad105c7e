/*
 * Builds the cast and background for the current chapter's talk drama. Check finds the first row
 * for the current chaprun, takes its first background, and fills a reusable Info with up to ten
 * talkable characters and their sprite numbers. GetScript maps the returned row back to a script
 * name. Check also writes talk status back into the shared game parameters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
	public class AppGameDataTalkTbl : AppGameDataBase
	{
		public const int S_CT01_2 = 23;
		public const int S_CT02_2 = 26;
		public const int S_CT03_2 = 29;
		public const int S_CT04_1 = 31;
		public const int S_CT04_2 = 32;
		public const int S_CT07_2 = 41;
		public const int S_CT08_2 = 44;
		public const int TALK_TBL_BG_MAX = 6;	// 行数
		public const int TALK_TBL_TALK_MAX = 18;	// 行数
		public const int TALK_CHR_MAX = 10;		// 会話に出せるキャラの数
		public const int TALK_SPR_MAX = 54;		// バトンスプライト使用数
		[SerializeField]
		private List<Data> datas;

		/// <summary>
		/// 会話ドラマの会話チェック処理
		/// カレントの章を検索し、見つかれば、会話ドラマで使われる各データを情報で返す。
		/// </summary>
		public bool Check(ref Info cInfo)
		{
			int i;
			int max;
			int evidx = -1;					// 見つけたインデックス
			// Info is cleared first. On failure it keeps the default background and cid_max 0,
			// with evidx set to -1 or to the found row.
			cInfo.Clear();					// 初期化
			// カレントの章を探す
			max = datas.Count;
			for (i = 0; i < max; i++)
			{
				if (datas[i].chaprun == QualalinGame.Instance.gbal.note.chaprun)
				{
					evidx = i;
					break;
				}
			}
			if (evidx < 0)
			{	// 無い
				cInfo.evidx = evidx;
				return false;
			}
			cInfo.evidx = evidx;			// 見つけたインデックスを格納
			int bgof = 1;					// 最初からある１行目
			cInfo.bgno = datas[evidx].bgno[(bgof - 1)];

			if (cInfo.bgno == "BG_OFF")
			{
				cInfo.bgno = "BG_208_A0";	// 背景が選択されるまでの苦肉の策
			}
			int cid_i = 0;
			// キャラ情報取得
			for (i = 0; i < TALK_TBL_TALK_MAX; i++)
			{
				if (datas[evidx].talk[i] != -1)
				{
					// 図の込み入ったルール２個目を調整：会話可能ステータスを確認に関わらず、何故か?になっているキャラ情報を設定してしまう状態を調整
					if ((QualalinGame.Instance.gbal.param.status[i].talksts == PrjAssign.TalkSts.NON) &&
						(datas[evidx].talk[i] != -1))
					{
						QualalinGame.Instance.gbal.param.status[i].talksts = PrjAssign.TalkSts.SEL;
					}

					if ((QualalinGame.Instance.gbal.param.status[i].talksts == PrjAssign.TalkSts.SEL) ||
						(QualalinGame.Instance.gbal.param.status[i].talksts == PrjAssign.TalkSts.CBK))
					{
						if (cid_i < TALK_CHR_MAX)
						{	// オーバーフローチェック
							PrjAssign.idCHR chrId = QualalinGame.Instance.appGameData.statusCid.GetId(i);
							cInfo.cids[cid_i].idx = i;
							cInfo.cids[cid_i].cid = chrId;
							// Sprites come in three bands of TALK_TBL_TALK_MAX: value 1 uses 18+i,
							// value 2 uses 36+i, and any other value uses i. For example, row 4
							// with value 2 gives sprite 40. The three bands together make
							// TALK_SPR_MAX.
							if (datas[evidx].talk[i] == 1)
							{	// 顔アイコン
								cInfo.cids[cid_i].spr = (TALK_TBL_TALK_MAX + i);
							}
							else if (datas[evidx].talk[i] == 2)
							{
								cInfo.cids[cid_i].spr = (36 + i);
							}
							else
							{	// 立座体
								cInfo.cids[cid_i].spr = i;
							}
							cid_i++;
							if (cid_i >= TALK_CHR_MAX)
							{
								break;
							}
						}
					}
				}
			}
			// cid_max is written only when at least one character was added. Only that many cids
			// hold data.
			if (cid_i > 0)
			{
				cInfo.cid_max = cid_i;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 渡された上記チェック処理の行数からスクリプト名を返す。
		/// なお、会話中の章移行がないと仮定した場合の処理。
		/// </summary>
		public string GetScript(int iTblIdx)
		{
			if ((iTblIdx < 0) || (iTblIdx >= datas.Count))
			{
				return "";
			}
			return datas[iTblIdx].scrpt;
		}

		public string GetTalkableChara(PrjAssign.Chaprun eChaprun)
		{
			int i, max;
			int evidx = -1;					// 見つけたインデックス
											// カレントの章を探す
			max = datas.Count;
			for (i = 0; i < max; i++)
			{
				if (eChaprun == datas[i].chaprun)
				{
					evidx = i;
					break;
				}
			}

			string szRet = "";

			if (evidx >= 0)
			{
				// Every row whose value is not 0, -1 included, is listed as "(value) name" on its
				// own line. An empty string means the row exists but lists nobody, while "なし"
				// means there is no row for that chaprun.
				for (i = 0; i < TALK_TBL_TALK_MAX; i++)
				{
					int iTalk = datas[evidx].talk[i];
					if (iTalk != 0)
					{
						PrjAssign.idCHR chrId = QualalinGame.Instance.appGameData.statusCid.GetId(i);
						szRet += $"({iTalk}) {QualalinGame.Instance.languages.chrName.GetWord((int)chrId)}\n";
					}
				}
				return szRet;
			}

			return "なし";
		}

		// データテーブル
		[System.Serializable]
		public class Data
		{
			public PrjAssign.Chaprun chaprun;	// 章
			public string scrpt;				// 会話ドラマで出来上がるスクリプト名
			public List<string> bgno;			// 背景名
			public List<int> talk;					// 会話可能なキャラ

			public Data()
			{
				chaprun = PrjAssign.Chaprun.CHAP_NONE;
				scrpt = "";
				bgno = new List<string>();
				talk = new List<int>();
			}
		}

		// チェック情報
		[System.Serializable]
		public class TalkChr
		{
			public PrjAssign.idCHR cid;			// キャラＩＤ
			public int spr;						// 顔アイコン番号
			public int idx;                     // ステータス番号（親padCidのリスト番号）

			public TalkChr()
			{
				cid = PrjAssign.idCHR.NON;
				spr = -1;
				idx = -1;
			}

			public void Clear()
			{
				cid = PrjAssign.idCHR.NON;
				spr = -1;
				idx = -1;
			}

		}

		// チェック情報
		[System.Serializable]
		public class Info
		{
			public int evidx;		// 見つけたインデックス
			public int cid_max;     // cidのアクティブ数
			public string bgno;		// 背景名指定
			public List<TalkChr> cids;		// キャラ情報

			/// <summary>
			/// Allocates TALK_CHR_MAX entries up front, so Check can fill cids by index. Clear
			/// resets these entries in place.
			/// </summary>
			public Info()
			{
				evidx = -1;
				cid_max = 0;
				bgno = "BG_OFF";
				cids = new List<TalkChr>(TALK_CHR_MAX);
				for (int i = 0; i < TALK_CHR_MAX; i++)
				{
					cids.Add(new TalkChr());
				}
			}

			public void Clear()
			{
				evidx = -1;
				cid_max = 0;
				bgno = "BG_OFF";
				for (int i = 0; i < TALK_CHR_MAX; i++)
				{
					cids[i].Clear();
				}
			}
		}

	}
}
