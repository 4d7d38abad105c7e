/*
 * Decides which scripted event or talk drama may start, using a serialized condition table. Each
 * row names a script and a character and carries four progress values, ten trust thresholds and
 * twelve flag strings. EventCheck and TalkCheck keep rows whose script is unread or forced by
 * boot2, then require the progress, trust and flag checks to pass. GetScrpt and GetChrId map a
 * returned row back to its script and character.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
	public class AppGameDataEventTbl : AppGameDataBase
	{
		public enum EC  {
			OPEN,MAIN,TEMA,DATE,TALK,PRLG,DGST,ENDG,ENTR,ADDI,OMAK,
			MAX,
			LOAD,TEST
		};
		private const int EVENT_PROG_MAX = 4;
		private const int EVENT_TRUST_MAX = 10;
		private const int EVENT_FLAG_MAX = 12;

		[SerializeField]
		private List<Data> datas;

		////////////////////////////////////////////////////////////////
		// 【Check関数群】 イベントの発生条件を見る処理群
		////////////////////////////////////////////////////////////////
		/// <summary>
		/// 【prog】
		/// システムの進行状態が、現在のゲームの進行状態と等しいかどうか？イベントステータス進行条件用
		/// </summary>
		/// <param name="iTblIdx">データテーブルの参照位置： datas[n]</param>
		private bool ChkProg(int iTblIdx)
		{
			// Only entries below Chaprun.MAX count. Each entry matches when the game is one step
			// before it: an entry of value N fires while the current chaprun is N-1.
			for (int i = 0; i < EVENT_PROG_MAX; i++)
			{
				if (datas[iTblIdx].chapruns[i] < PrjAssign.Chaprun.MAX)
				{
					if (QualalinGame.Instance.gbal.note.chaprun == (datas[iTblIdx].chapruns[i] - 1))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 【prog-talk】
		/// システムの進行状態が、現在のゲームの進行状態と等しいかどうか？会話ドラマ用
		/// </summary>
		/// <param name="iTblIdx">データテーブルの参照位置： datas[n]</param>
		private bool ChkProgTalk(int iTblIdx)
		{
			// Unlike ChkProg, the entry must lie in START..MAX and equal the current chaprun
			// exactly, with no one-step offset.
			for (int i = 0; i < EVENT_PROG_MAX; i++)
			{
				if ((PrjAssign.Chaprun.START <= datas[iTblIdx].chapruns[i]) && (datas[iTblIdx].chapruns[i] < PrjAssign.Chaprun.MAX))
				{
					if (QualalinGame.Instance.gbal.note.chaprun == datas[iTblIdx].chapruns[i])
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 【trust】
		/// 渡されたデータテーブルの信頼度チェック
		/// </summary>
		/// <param name="iTblIdx">データテーブルの参照位置： datas[n]</param>
		private bool ChkTrust(int iTblIdx)
		{
			int i;
			int trustCnt = 0;
			int trustMax = 0;
			int trustMin = 0;
			// Each non-negative threshold i is compared with note.trust[i+1], so trust slot 0 is
			// never read. For example, trusts[0] = 3 requires note.trust[1] >= 3.
			for (i = 0; i < EVENT_TRUST_MAX; i++)
			{
				if (datas[iTblIdx].trusts[i] >= 0)
				{	//チェック対象になる値なら、
					if (QualalinGame.Instance.gbal.note.trust[(i + 1)] >= datas[iTblIdx].trusts[i])
					{
						trustCnt++;
					}
					trustMax++;
				}
				else if ((datas[iTblIdx].chrid == PrjAssign.idCHR.NON) && (datas[iTblIdx].trusts[i] == -1))
				{
					// On a row with no character, each -1 is counted, so a row of ten -1 values
					// passes without any thresholds.
					trustMin++;
				}
			}
			// Passes when at least one threshold exists and all of them were met. Otherwise only
			// the all -1 no-character row passes, so a character row with no thresholds fails.
			if ((trustMax > 0) && (trustCnt >= trustMax))
			{
				return true;
			}
			else if (trustMin == EVENT_TRUST_MAX)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 【flag】
		/// 渡されたフラグを確認し、解析して結果を返す。
		/// </summary>
		private bool GetFlagRet(string szFlag, PrjAssign.idCHR eidCHR)
		{
			// The parameter is the text after the last '|', or the whole string if there is none.
			// A value that fails to parse yields false, so the flag counts as not met.
			string[] names = szFlag.Split('|');
			string paramValue = names[(names.Length - 1)];
			int enumIdx;
			PrjAssign.Chapter eChapter;

			if (szFlag.IndexOf("fSC") >= 0)
			{
				// fSCNOとは、IDが[0]のスクリプト（この場合は、オープニングムービー）を見たか？
				if (UsrDef.EnumTryParse("SC", paramValue, out enumIdx))
				{
					if (QualalinGame.Instance.gbal.scripts.Get(enumIdx))
					{
						return true;
					}
				}
			}
			else if (szFlag.IndexOf("fMR") >= 0)
			{
				// fMR0とは、主人公のメインキャラは０：鈴花か？
				if (System.Enum.TryParse<PrjAssign.Chapter>(paramValue, out eChapter))
				{
					if (QualalinGame.Instance.gbal.param.maincid[(int)eChapter] == eidCHR)
					{
						return true;
					}
				}
			}
			else
			{
				// fGFNO_27とは、ゲームフラグ(NO_27)を見たか？
				if (UsrDef.EnumTryParse("GF", paramValue, out enumIdx))
				{
					if (QualalinGame.Instance.gbal.gflag.Get(enumIdx))
					{
						return true;
					}
				}
			}
			return false;		// エラー判定で処理に入る
		}

		/// <summary>
		/// スクリプトイベントが発生するかどうかの判定処理
		/// 【flag】
		/// 渡されたデータテーブルのフラグチェック
		/// </summary>
		/// <param name="iTblIdx">データテーブルの参照位置： datas[n]</param>
		private bool ChkFlag(int iTblIdx)
		{
			int i;
			string flgTmp;
			int ofs;

			int[] curr = new int[2];		// 0:OR 1:TALK
			int[] mtch = new int[2];		// 0:OR 1:TALK
			int[] maxi = new int[2];		// 0:OR 1:TALK
			curr[0] = curr[1] = 0;
			mtch[0] = mtch[1] = 0;
			maxi[0] = maxi[1] = 0;

			for (i = 0; i < EVENT_FLAG_MAX; i++)
			{
				flgTmp = datas[iTblIdx].flags[i];
				if (flgTmp == "fNO")
				{
					continue;
				}
				// Entries equal to fNO are skipped. Flags containing fTB go to slot 1 and the rest
				// to slot 0. Flags containing fOR only add hits to curr, while other flags add
				// hits to mtch and one to the total in maxi.
				ofs = (flgTmp.IndexOf("fTB") >= 0) ? 1 : 0;
				if (flgTmp.IndexOf("fOR") >= 0)
				{
					curr[ofs] += GetFlagRet(flgTmp, datas[iTblIdx].chrid) ? 1 : 0;
				}
				else
				{
					mtch[ofs] += GetFlagRet(flgTmp, datas[iTblIdx].chrid) ? 1 : 0;
					maxi[ofs]++;
				}
			}

			// The row is rejected if any plain slot-0 flag fails, or if every plain fTB flag
			// holds. It is also rejected if fewer slot-0 OR flags hold than ret_o, or if at least
			// ret_t fTB OR flags hold. For example, ret_o = 2 with one OR flag true rejects the
			// row.
			if (((maxi[0] > 0) && (maxi[0] != mtch[0])) ||
				((maxi[1] > 0) && (maxi[1] == mtch[1])) ||
				(datas[iTblIdx].ret_o > 0 && curr[0] < datas[iTblIdx].ret_o) ||
				(datas[iTblIdx].ret_t > 0 && curr[1] >= datas[iTblIdx].ret_t))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 【all】
		/// スクリプトイベントが発生するかどうかの判定処理
		/// データテーブルチェック後に参照位置を返す。
		/// </summary>
		/// <returns>
		/// dewfault : -1, 
		/// other : データの参照位置
		/// </returns>
		public int EventCheck()
		{
			int i, j, cnt;
			int[] min = new int[16];
			Array.Clear(min, 0, 16);
			cnt = 0;

			int max = datas.Count;
			// Rows already read are skipped unless boot2 is set. The three checks stop at the
			// first failure, and only the first 11 passing rows are kept.
			for (i = 0; i < max; i++)
			{
				if ((datas[i].boot2) || (QualalinGame.Instance.gbal.scripts.Get(datas[i].scidx) == false))
				{
					if (ChkProg(i) && ChkTrust(i) && ChkFlag(i))
					{
						if (cnt < 11)
						{
							min[cnt] = i;
							cnt++;
						}
					}
				}
			}
			// One candidate is returned as it is. With several, ranks 0 to 10 of note.trustUpper
			// are tried in order, and the first rank whose id equals a candidate's chrid decides.
			// Among candidates of the same character, the earliest row wins.
			if (cnt == 1)
			{
				return min[0];
			}
			else if (cnt >= 2)
			{
				// 11はここまで
				for (i = 0; i < 11; i++)
				{
					for (j = 0; j < cnt; j++)
					{
						if ((int)datas[min[j]].chrid == QualalinGame.Instance.gbal.note.trustUpper[i])
						{
							return min[j];
						}
					}
				}

				//相談と会話ドラマ系
				for (j = 0; j < cnt; j++)
				{
					// Falls back to the first candidate whose character id is zero or below. If
					// none qualifies, the result is -1, the same as when nothing matched.
					if ((int)datas[min[j]].chrid <= 0)
					{
						return min[j];
					}
				}
			}

			return -1;
		}

		////////////////////////////////////////////////////////////////
		// 【Check関数群】 会話ドラマ表示の発生条件を見る処理群
		////////////////////////////////////////////////////////////////
		/// <summary>
		/// 渡されたキャラＩＤから会話ドラマのデータがあるかどうか確人する
		/// </summary>
		/// <returns>-1 : 無し, other : データの参照位置</returns>
		public int TalkCheck(PrjAssign.idCHR eidCHR)
		{
			int i;
			int max = datas.Count;
			for (i = 0; i < max; i++)
			{
				if (datas[i].chrid == eidCHR)
				{
					if ((datas[i].boot2) || (QualalinGame.Instance.gbal.scripts.Get(datas[i].scidx) == false))
					{
						if (ChkProgTalk(i) && ChkTrust(i) && ChkFlag(i))
						{
							return i;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// 要求されたテーブルから、スクリプト名を返す。
		/// </summary>
		public string GetScrpt(int iTblIdx)
		{
			// A negative index, such as EventCheck's -1, returns the text "-1". An index past the
			// table returns an empty string.
			if (iTblIdx < 0)
			{
				return "-1";
			}

			if (iTblIdx < datas.Count)
			{
				return datas[iTblIdx].scrpt;
			}

			return "";
		}

		/// <summary>
		/// 要求されたテーブルから、キャラＩＤを返す。
		/// </summary>
		public PrjAssign.idCHR GetChrId(int iTblIdx)
		{
			if (iTblIdx < 0)
			{
				return PrjAssign.idCHR.NON;
			}

			if (iTblIdx < datas.Count)
			{
				return datas[iTblIdx].chrid;
			}

			return PrjAssign.idCHR.NON;
		}

		// データテーブル
		[System.Serializable]
		public class Data
		{
			public string scrpt;							// スクリプト名
			public int scidx;								// スクリプトインデックス
			public PrjAssign.idCHR chrid;					// キャラID
			public bool boot2;								// シナリオが必ず読み込まれるよう敢えて、見たか？のフラグを参照しない設定にする
			public EC category;
			public List<PrjAssign.Chaprun> chapruns;		// ゲーム進行
			public List<int> trusts;						// 信頼度
			/// <summary>
			/// Used by ChkFlag: ret_o is the minimum number of slot-0 OR flags that must hold, and
			/// ret_t is the count of fTB OR flags at which the row is rejected. A value of 0 turns
			/// either test off.
			/// </summary>
			public int ret_o;
			public int ret_t;
			public List<string> flags;						// フラグリスト

			public Data()
			{
				scidx = -1;
				scrpt = "";
				chrid = PrjAssign.idCHR.NON;
				boot2 = false;
				chapruns = new List<PrjAssign.Chaprun>(EVENT_PROG_MAX);
				trusts = new List<int>(EVENT_TRUST_MAX);
				ret_o = 0;
				ret_t = 0;
				flags = new List<string>(EVENT_FLAG_MAX);
			}
		}

	}
}
