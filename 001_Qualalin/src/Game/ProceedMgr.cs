/*
 * Drives story progression as a coroutine state machine over the shared game note. Enabling the
 * component starts CoChapter, which waits out any running transition and enters the CoChaprun
 * loop. Each pass first updates route bits in note.version (CheckNoEnd), recomputes trust and
 * checks for an end branch. It then dispatches on note.chaprun to ChaprunAdv or ChaprunTlk, which
 * advance chaprun, refresh chapter, year and month, and choose nextMode. The loop keeps going for
 * Proceed and theme titles, plays a chapter title before some adventures, and otherwise hands
 * nextMode to Process.Transit and stops; the ending runs THEMA4, ROLL, EPILOG and EXIT.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Qualalin.AssetBundles;
using Qualalin.Util;
using Qualalin.Lib;
using static Qualalin.Lib.Joycon;
using Qualalin.Adv2;
using static Qualalin.Adv2.Adv2Enum;

namespace Qualalin.Game
{
	//------------------------------------------------------------------------------
	// <summary>
	// プロシージャー・マネージャー
	// </summary>
	// <remarks>
	// カバーできないところ
	// ・トランジット待ち
	// ・メニュー画面呼び出し
	// </remarks>
	//------------------------------------------------------------------------------
	public class ProceedMgr : ProceedMgrBase
	{
		/// <summary>
		/// Asset name of the ending movie, passed to mwsfd.Play in CoEndingMovie; MOVIE_ED_IDX is
		/// the streams index that records whether it has been seen.
		/// </summary>
		private readonly string MOV_ED = "ed";         // エンディングムービー

		// チャプト全話
		private const int MOVIE_ED_IDX = 3;         // エンディングムービーのインデックス番号
		/// <summary>
		/// ChaprunAdv treats scene numbers from S_ADV_00 to S_ADV_21, both inclusive, as events
		/// that swap the main character of the current chapter. S_ADV_00 is also the lower bound
		/// for any second-period script.
		/// </summary>
		private const int S_ADV_00 = 0;
		private const int S_ADV_21 = 21;
		/// <summary>
		/// Scene numbers from SDGST_01 to SDGST_17, both inclusive, clear the current chapter's
		/// main character to NON instead of setting one.
		/// </summary>
		private const int SDGST_01 = 103;
		private const int SDGST_17 = 119;
		// エピローグ共ルーチン
		private const int EPLG01_0 = 93;

		/// <summary>
		/// Number of trustUpper slots CoChapTtMgr reads, one for each entry of its three-element
		/// chara array.
		/// </summary>
		private const int CHAPTT_DISP_CHR_MAX = 3;				// チャプター発表に表示するキャラ3人
		private const float CHAPTT_WAITTIME = 0.8f;             // チャプター発表の待ち時間（秒）
		private const uint CHAPTT_SKIP_BTN = 513u;              // チャプター発表のスキップ用ボタン
		/// <summary>
		/// CoThemaTtMgr ends its wait once the summed Time.deltaTime reaches this value. At a
		/// steady 60 fps (about 0.0167 s a frame) that takes roughly 101 frames.
		/// </summary>
		private const float THEMATT_WAITTIME = 1.67f;           // テーマ発表の待ち時間（秒）
		/// <summary>
		/// Mask passed to Button.GetDirect for pad 0 on every frame of the theme-title wait; a hit
		/// ends the wait at once.
		/// </summary>
		private const uint THEMATT_SKIP_BTN = 513u;             // テーマ発表のスキップ用ボタン

		/// <summary>
		/// Background names for the theme title, indexed as [(int)note.chapter, column], where
		/// column 0 is used when the step position is 8 and column 1 otherwise. The table has 22
		/// rows, so note.chapter must be between 0 and 21 when CoThemaTtMgr runs. In rows 0 and 18
		/// to 21 both columns hold the same name.
		/// </summary>
		private readonly string[,] effectBgs = {
			{ "BG_092_A0", "BG_092_A0" },
			{ "BG_092_A0", "BG_093_A0" },
			{ "BG_094_A0", "BG_095_A0" },
			{ "BG_096_A0", "BG_097_A0" },
			{ "BG_098_A0", "BG_099_A0" },
			{ "BG_100_A0", "BG_101_A0" },
			{ "BG_102_A0", "BG_103_A0" },
			{ "BG_104_A0", "BG_105_A0" },
			{ "BG_106_A0", "BG_107_A0" },
			{ "BG_108_A0", "BG_109_A0" },
			{ "BG_110_A0", "BG_111_A0" },
			{ "BG_112_A0", "BG_113_A0" },
			{ "BG_114_A0", "BG_115_A0" },
			{ "BG_116_A0", "BG_117_A0" },
			{ "BG_118_A0", "BG_119_A0" },
			{ "BG_120_A0", "BG_121_A0" },
			{ "BG_122_A0", "BG_123_A0" },
			{ "BG_124_A0", "BG_092_A0" },
			{ "BG_092_A0", "BG_092_A0" },
			{ "BG_092_A0", "BG_092_A0" },
			{ "BG_092_A0", "BG_092_A0" },
			{ "BG_092_A0", "BG_092_A0" },
		};

		// MonoBehaviour メソッド
		//--------------------------------------------------------------------------
		private void OnEnable()
		{
			// Runs on every enable, so disabling and re-enabling the component starts a new
			// progression loop from whatever note.chaprun then holds.
			StartCoroutine( this.CoChapter() );
		}

		// Public メソッド
		//--------------------------------------------------------------------------
		public override IEnumerator CoStart ()
		{
			// Does nothing beyond waiting one frame; progression starts from OnEnable rather than
			// from here.
			yield return null;
		}

		// Protedted メソッド
		//--------------------------------------------------------------------------

		//--------------------------------------------------------------------------
		// 物語の進行管理
		//--------------------------------------------------------------------------
		protected override IEnumerator CoChapter()
		{
			// Polls once per frame until Process has finished its current transition, so the loop
			// below never issues Transit while another one is in flight.
			while (SingletonMonoBehaviour<Process>.Instance.isTransit)
				yield return null;
			// The loop itself decides each step from note.chaprun, so the chapter passed here is
			// only the starting context.
			yield return CoChaprun(SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter, true);
		}
		//--------------------------------------------------------------------------
		// 第二期アドベンチャー
		//--------------------------------------------------------------------------
		private void ChaprunAdv(int iScrptNo, bool bNewChap)
		{
			//--- カレンダイベント呼び出し
			int iFs = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.eventTbl.EventCheck();
			// Filled by the "SC" enum parse below and then used for every range test. The event
			// table's current entry (iFs) supplies the script name and the character id.
			int iScene;
			string scrpt = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.eventTbl.GetScrpt(iFs);
			PrjAssign.idCHR nextCid = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.eventTbl.GetChrId(iFs);
			// 11人のキャラのストーリルートなら：キャラを聞くをクリアさせる
			var idx = (((int)SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun-2) % 11);
			// idx is the step's position in an 11-step cycle counted from enum value 2, computed
			// before chaprun is advanced. For example, chaprun value 13 gives (13 - 2) % 11 = 0,
			// which clears chaptt_flg so that the next second-period adventure is preceded by a
			// chapter title.
			if (idx == 0) {
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaptt_flg = false;
			}

			// The parse result is not checked; the range tests below choose the path from iScene
			// alone.
			UsrDef.EnumTryParse("SC", scrpt, out iScene);
			// Default result: with Proceed the CoChaprun loop goes straight on to the next chaprun
			// without any transition.
			nextMode = Process.Mode.Proceed;
			// A script number outside 0 to FILE_MAX_SCR-1 sets up no adventure. Such a step only
			// goes to a theme title, and only when idx is 8 or 10.
			if ((iScene >= UsrDef.FILE_MAX_SCR) || (iScene < S_ADV_00))
			{		// 第一期アドベンチャーだった
				// For example, chaprun value 10 gives (10 - 2) % 11 = 8 and value 12 gives 10;
				// both play a theme title. CoThemaTtMgr later derives the same position from the
				// advanced chaprun.
				if (idx == 8 || idx == 10) {
					nextMode = Process.Mode.ThemaTT;
				}
			}
			else
			{						// 第二期アドベンチャー
				//--- アドベンチャー シーンセット		現在のチャプターがﾀｲﾄﾙならｵｰﾌﾟﾆﾝｸﾞADVへ
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.AdvSetting( scrpt, "", Process.Mode.Proceed, false );
				//--- チャプト発表に行くのか？
				if ( ! SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaptt_flg ) {
					// Only the first second-period adventure after the flag is cleared goes
					// through the chapter title. Setting the flag here sends later adventures
					// straight to Adv2 until idx is 0 again.
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaptt_flg = true;
					// CoChaprun answers ChapTT by playing CoChapTtMgr and then transiting to Adv2,
					// where the adventure set up above runs.
					nextMode = Process.Mode.ChapTT;
				} else {
					// The adventure was already configured by AdvSetting, so Adv2 makes CoChaprun
					// transit to it directly.
					nextMode = Process.Mode.Adv2;
				}
			}

			//--- ノート更新
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun++;
			// Captured before note.chapter is refreshed below, so cur is the chapter this event
			// belonged to; it indexes maincid further down.
			PrjAssign.Chapter cur = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter;
			// Already points at the next step, because chaprun was incremented just above.
			PrjAssign.Chaprun chaprun = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun;
			// Chapter, year and month are looked up from the proceedChap table for the new
			// chaprun, keeping the note in step with the story position.
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.proceedChap.GetChapter(chaprun);
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.year = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.proceedChap.GetYear(chaprun);
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.month = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.proceedChap.GetMonth(chaprun);
			// Stores the event's character id for whatever runs next; it can be an id outside 0 to
			// 10, and the happy-flag step below skips those.
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.eventcid = nextCid;

			//--- 次シーンの処理
			//  （物語内イベントのみとする）
			if ((S_ADV_00 <= iScene) && (iScene <= S_ADV_21))
			{
				//--- 状態のクリア
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.ClsStatusTalkSts(true);

				//--- 主人公チェンジ
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.maincid[(int)cur] = nextCid;
				//--- ハッピーフラグ
				if (((int)nextCid > -1) && ((int)nextCid < 11))
				{
					// Only character ids 0 to 10 get a character-specific flag. The flag name ends
					// with the enum member name of nextCid, because enum ToString yields the
					// member name when it is defined.
					string sWk;
					sWk = "SF_EVTBL_" + scrpt + "_" + nextCid.ToString();
					int iWk = -1;
					// The flag is set only when the built name exists among the "SF" enums;
					// otherwise this step changes nothing.
					if (UsrDef.EnumTryParse("SF", sWk, out iWk))
					{
						SingletonMonoBehaviour<QualalinGame>.Instance.penv.sysflag.Set(iWk);
					}
				}
			}
			else if ((SDGST_01 <= iScene) && (iScene <= SDGST_17))
			{
				//--- 状態のクリア
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.ClsStatusTalkSts(true);

				//--- 主人公リセット
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.maincid[(int)cur] = PrjAssign.idCHR.NON;
				//--- ﾊﾟｰﾃｨｰﾙﾑイベントのﾊｯﾋﾟｰﾌﾗｸﾞ
				string sWk;
				// Here the flag name has no character suffix, because these events clear the main
				// character rather than set one.
				sWk = "SF_EVTBL_" + scrpt;
				int iWk = -1;
				if (UsrDef.EnumTryParse("SF", sWk, out iWk))
				{
					// As above, a missing "SF" name leaves the system flags untouched.
					SingletonMonoBehaviour<QualalinGame>.Instance.penv.sysflag.Set(iWk);
				}
			}
			else if ((iScene >= S_ADV_00) && (iScene < UsrDef.FILE_MAX_SCR))
			{
				// Other valid second-period scenes neither clear status nor change the main
				// character; they only set the event's flag, if it exists.
				string sWk;
				sWk = "SF_EVTBL_" + scrpt;
				int iWk = -1;
				if (UsrDef.EnumTryParse("SF", sWk, out iWk))
				{
					SingletonMonoBehaviour<QualalinGame>.Instance.penv.sysflag.Set(iWk);
				}
			}
		}
		//--------------------------------------------------------------------------
		// 会話シーンの進行
		//--------------------------------------------------------------------------
		private void ChaprunTlk(int iScrptNo, bool bNewChap)
		{
			//--- ノート更新
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun++;
			// Incremented before the lookups so that chapter, year and month describe the step
			// that comes next, as in ChaprunAdv.
			PrjAssign.Chaprun chaprun = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun;
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.proceedChap.GetChapter( chaprun );
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.year    = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.proceedChap.GetYear( chaprun );
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.month   = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.proceedChap.GetMonth( chaprun );

			// Must run before talkinfo is read on the next line, because that line decides the
			// mode from cid_max.
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.SetTalkInfo();
			// TalkLess has no case in CoChaprun's mode switch, so a talk step with no characters
			// is passed over and the loop goes on to the next chaprun without a transition.
			nextMode = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.talkinfo.cid_max > 0 ? Process.Mode.Talk : Process.Mode.TalkLess;
		}
		//--------------------------------------------------------------------------
		// エンドへの分岐
		//--------------------------------------------------------------------------
		protected bool CheckToEnd() {
			{
				// キー列
				const string CC_ADV_BEND = "CC_ADV_XFRT";

				// Looks up the numeric index of the key in the "CC" enum list, then reads that
				// counter to decide the branch.
				int idx = UsrDef.GetEnums("CC").Find(x => x.Key == CC_ADV_BEND).Value;
				// The counter's stored value is interpreted as an AdvRet below.
				int adv = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.ccter.Get(idx);
				// OK and NG jump straight to the epilogue and skip the ending movie and roll. DO
				// goes to CHAP_THEMA4, which plays the movie first. NO and any other value leave
				// chaprun unchanged and return false.
				switch((AdvRet)adv) {
					case AdvRet.OK:
					case AdvRet.NG: {
							SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun = PrjAssign.Chaprun.CHAP_EPILOG;
							return true;
						}
					case AdvRet.DO: {
							// スキップ
							SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun = PrjAssign.Chaprun.CHAP_THEMA4;
							return true;
						}

					case AdvRet.NO:
					default:
						break;
				}
			}

			return false;
		}

		protected override IEnumerator CoChaprun(PrjAssign.Chapter eChapter, bool bSave)
		{
			// nextMode is set here once; later passes rely on ChaprunAdv, ChaprunTlk, CoEpilogue
			// and CoSystemSave to overwrite it.
			nextMode = Process.Mode.Proceed;

			while (true) {
				// ノーエンド部分を計算
				CheckNoEnd();

				// 信頼値のアッパーから、キャラ・マーク４つの増減を算出する
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.Trust();

				// エンドへの分岐
				if(CheckToEnd()){
					// After an end branch the counter is reset to 0 before the dispatch below acts
					// on the redirected chaprun.
					int idx;
					if (UsrDef.EnumTryParse("CC", "CC_ADV_XFRT", out idx))
					{
						SingletonMonoBehaviour<QualalinGame>.Instance.gbal.ccter.Set(idx, 0);
					}
				}
				else if (SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun == PrjAssign.Chaprun.CHAP_13_03)
				{
					// Without an end branch, reaching CHAP_13_03 jumps ahead to CHAP_13_07, so the
					// cases from CHAP_13_03 to CHAP_13_06 are never dispatched through this loop.
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun = PrjAssign.Chaprun.CHAP_13_07;
				}

				// Chaprun values with a case run exactly one step handler per pass. Steps _00,
				// _02, _04 and _06 are talk scenes; _01, _03, _05, _07, _08, _09 and _10 are
				// adventures, and _10 passes true. The handlers advance chaprun themselves, so the
				// next pass sees the next step.
				switch (SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun) {
				// START is advanced here before the transit to Name, so when progression resumes
				// it continues at the following step rather than repeating the name entry.
				case PrjAssign.Chaprun.START:
					nextMode = Process.Mode.Name;
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun++;
					break;
				// Chapter 0 has only two steps, both adventures called with true.
				case PrjAssign.Chaprun.CHAP_00_00:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_00_01:
					ChaprunAdv( 65535, true );
					break;
				// From chapter 1 on, each chapter follows the same 11-step pattern of alternating
				// talk and adventure through _07, followed by three adventure steps.
				case PrjAssign.Chaprun.CHAP_01_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_01_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_02_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_02_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_03_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_03_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_04_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_04_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_05_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_05_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_06_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_06_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_07_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_07_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_08_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_08_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_09_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_09_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_10_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_10_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_11_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_11_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_12_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_12_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_13_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_13_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_14_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_14_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_15_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_15_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_16_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_16_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_17_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_17_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_18_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_18_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_19_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_19_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_20_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_09:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_20_10:
					ChaprunAdv( 65535, true );
					break;
				case PrjAssign.Chaprun.CHAP_21_00:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_21_01:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_21_02:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_21_03:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_21_04:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_21_05:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_21_06:
					ChaprunTlk( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_21_07:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_21_08:
					ChaprunAdv( 65535, false );
					break;
				case PrjAssign.Chaprun.CHAP_21_09:
					ChaprunAdv( 65535, false );
					break;
				// chaprun is moved on to ROLL before the movie plays. CoEndingMovie does not
				// assign nextMode, so the mode switch below acts on the value left by the previous
				// pass.
				case PrjAssign.Chaprun.CHAP_THEMA4:
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun = PrjAssign.Chaprun.CHAP_ROLL;
					// Waits for the whole movie, including both fades, before the mode switch
					// runs.
					yield return CoEndingMovie();
					break;
				// CoEpilogue sets nextMode to Adv2 when an epilogue event exists, which transits
				// to it. Otherwise it sets Proceed, and the loop goes on to the EPILOG case on the
				// next pass.
				case PrjAssign.Chaprun.CHAP_ROLL:
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun = PrjAssign.Chaprun.CHAP_EPILOG;
					yield return CoEpilogue();
					break;
				// CoSystemSave sets nextMode to Init after the base save, so this step always ends
				// in a transit to Init.
				case PrjAssign.Chaprun.CHAP_EPILOG:
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun = PrjAssign.Chaprun.CHAP_EXIT;
					yield return CoSystemSave();
					break;
				// EXIT and any chaprun without a case end progression by transiting to Init.
				case PrjAssign.Chaprun.CHAP_EXIT:
				default:
					nextMode = Process.Mode.Init;
					break;
				}
				// Proceed, and any mode without a case here (TalkLess, for one), start another
				// pass of the loop. Init, Talk, Name and Adv2 hand control to Process and end this
				// coroutine.
				switch (nextMode) {
				case Process.Mode.Proceed:
					break;
				case Process.Mode.Init:
				case Process.Mode.Talk:
				case Process.Mode.Name:
				case Process.Mode.Adv2:
					{
						SingletonMonoBehaviour<Process>.Instance.Transit(nextMode);
						yield break;
					}
				case Process.Mode.ChapTT:
					{
						// The chapter title runs inside this coroutine before the transit, so the
						// adventure prepared by ChaprunAdv starts only after the title has faded
						// out.
						yield return CoChapTtMgr();
						SingletonMonoBehaviour<Process>.Instance.Transit(Process.Mode.Adv2);
						yield break;
					}
				case Process.Mode.ThemaTT:
					{
						// After the theme title the loop continues, and the next pass dispatches
						// on the chaprun that ChaprunAdv already advanced.
						yield return CoThemaTtMgr();
						break;
					}
				}
			}
		}

		//--------------------------------------------------------------------------
		// プロローグ
		//--------------------------------------------------------------------------
		protected override IEnumerator CoPrologue( bool bSave )
		{
			// Waits one frame and does nothing else.
			yield return null;
		}
		//--------------------------------------------------------------------------
		// エンディング
		//--------------------------------------------------------------------------
		protected override IEnumerator CoEnding()
		{
			// Uses the base ending unchanged.
			return base.CoEnding();
		}
		//--------------------------------------------------------------------------
		// エピローグ
		//--------------------------------------------------------------------------
		protected override IEnumerator CoEpilogue()
		{
			// Reads the current event-table entry, just as ChaprunAdv does, to pick the epilogue
			// script and character.
			int iFs = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.eventTbl.EventCheck();
			int iScene;
			string scrpt = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.eventTbl.GetScrpt( iFs );
			PrjAssign.idCHR nextCid = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.eventTbl.GetChrId( iFs );
			nextMode = Process.Mode.Proceed;
			// An epilogue runs only when the script name parses as an "SC" scene and its number is
			// above 0; otherwise the else branch records that no event exists.
			if (UsrDef.EnumTryParse("SC", scrpt, out iScene) && iScene > 0)
			{
				// The epilogue number is the scene's offset from EPLG01_0. For example, scene 95
				// gives 95 - 93 = 2, which selects the year and month of epilogue 2.
				int epno = iScene - EPLG01_0;
				// The ED chapter, year and month are written only for epilogue numbers below 10.
				// The event character, script and flag below apply for any parsed scene.
				if (epno < 10)
				{
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter = PrjAssign.Chapter.CHAP_ED;
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.year = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.proceedEplog.GetEplgYear(epno);
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.month = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.proceedEplog.GetEplgMonth(epno);
				}
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.eventcid = nextCid;
				// Prepares the epilogue adventure with Proceed as its mode, and nextMode Adv2 on
				// the next line makes CoChaprun transit to it.
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.AdvSetting( scrpt, "", Process.Mode.Proceed, false );
				nextMode = Process.Mode.Adv2;
				string sWk = "SF_EVTBL_" + scrpt;
				int iWk;
				// As in ChaprunAdv, the event flag is set only when its "SF" name exists.
				if (UsrDef.EnumTryParse("SF", sWk, out iWk)) {
					SingletonMonoBehaviour<QualalinGame>.Instance.penv.sysflag.Set( iWk );
				}
			}
			else 
			{	// エピローグのイベントがない
				// nextMode stays at Proceed, so CoChaprun moves on to the EPILOG step in the same
				// loop.
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.eventcid = PrjAssign.idCHR.NON;
			}
			// This method contains no yield, so everything above runs as soon as CoChaprun calls
			// it; only the returned base coroutine is actually yielded.
			return base.CoEpilogue();
		}
		//--------------------------------------------------------------------------
		// システムセーブ
		//--------------------------------------------------------------------------
		protected override IEnumerator CoSystemSave() {
			// Waits for the base save to finish before nextMode is set.
			yield return base.CoSystemSave();
			// This value is what makes the EPILOG case in CoChaprun end in a transit to Init.
			nextMode = Process.Mode.Init;
		}

		//--------------------------------------------------------------------------
		// チャプタータイトル
		//--------------------------------------------------------------------------
		private IEnumerator CoChapTtMgr()
		{
			// Bust motions indexed by the character ids held in trustUpper. Row 0 is the off
			// state, and 11 rows mean any id from 0 to 10 is valid. Only column 0 is read (mot is
			// always 0).
			string[,] charaBus = {
				{ "BU_OFF",				"BU_OFF" },
				{ "BU_KON_DEF_00NML",	"BU_KON_DEF_00NML" },
				{ "BU_HIJ_DEF_00NML",	"BU_HIJ_DEF_00NML" },
				{ "BU_OKI_DEF_00NML",	"BU_OKI_DEF_00NML" },
				{ "BU_KEI_DEF_00NML",	"BU_KEI_DEF_00NML" },
				{ "BU_NAG_DEF_00NML",	"BU_NAG_DEF_00NML" },
				{ "BU_SAI_DEF_00NML",	"BU_SAI_DEF_00NML" },
				{ "BU_HAR_DEF_00NML",	"BU_HAR_DEF_00NML" },
				{ "BU_TOD_DEF_00NML",	"BU_TOD_DEF_00NML" },
				{ "BU_YAM_DEF_00NML",	"BU_YAM_DEF_00NML" },
				{ "BU_RYO_DEF_00NML",	"BU_RYO_DEF_00NML" },
			};

			// A slot keeps BU_OFF when its trustUpper entry is negative.
			string[] chara = { "BU_OFF", "BU_OFF", "BU_OFF" };     // 再生するキャラバストモーション
			// Recomputes trustUpper so the loop below reads values for the current state.
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.Trust();

			int mot = 0;
			for (int i = 0; i < CHAPTT_DISP_CHR_MAX; i++) {
				// Reads the first CHAPTT_DISP_CHR_MAX entries of trustUpper, one for each slot.
				int c = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper[i];
				if (c >= 0) {
					mot = 0;
					chara[i] = charaBus[c, mot];
				}
			}

			// The title shows only for chapter values 1 to 22. Chapter 0 and anything above 22
			// skip straight to the lucy reset at the end.
			PrjAssign.Chapter eChapter_b = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter;

			// エンディングからは、表示しない
			if (0 < (int)eChapter_b && (int)eChapter_b <= 22) {
				// Black-in with a near-zero duration before the intro asset is loaded.
				yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackIn(0.001f);

				//--- ロード
				BundleAnimaChapIntro advchapintro = null;
				// The bundle is loaded before the asset load next, because the asset is taken from
				// this bundle.
				yield return LoadUtil.CoLoad("data/advchapintro/advchapintro.unity3d", false, true, Process.Mode.Max);
				// The instance is created inside the callback. If no asset arrives, advchapintro
				// stays null and the whole playback block is skipped.
				yield return LoadUtil.CoLoadAsset<GameObject>("ChapIntro", "data/advchapintro/advchapintro.unity3d",
					delegate(GameObject srcobj, string assetname, bool bActive)
					{
						advchapintro = SysUtility.ObjInstantiate(srcobj, null, true).GetComponent<BundleAnimaChapIntro>();
					},
					true, false
				);
				if (advchapintro != null) {
					// Voice file name built from the chapter value padded to four digits and the
					// chapter plus 11. For example, chapter 3 gives NAK_0003_0014.
					string vofile = "NAK_" + ((int)eChapter_b).ToString("D4") + "_" + (11 + (int)eChapter_b).ToString("D4");

					// Shows the chapter word and the chapter title for the same chapter index on
					// two lines.
					advchapintro.Init(SingletonMonoBehaviour<QualalinGame>.Instance.languages.chapter.GetWord((int)eChapter_b) + "\n" + SingletonMonoBehaviour<QualalinGame>.Instance.languages.chapTitle.GetWord((int)eChapter_b));
					// The first callback plays the call sound effect and the second plays the
					// chapter voice, at points that PlayStart itself decides.
					advchapintro.PlayStart(
						() => {
							// コール時SE
							SoundUtil.Sse.Play("SSE_014");
						},
						() => {
							// ボイス再生
							SoundUtil.VoiPlay(vofile);
						});

					// 再生終了待ち
					while (advchapintro.IsPlaying) {
						// Polls once per frame until the intro animation reports it has stopped;
						// the voice wait comes next so the fade-out never cuts the voice off.
						yield return null;
					}

					// ボイスの再生終了待ち
					while ( SoundUtil.Voi.IsPlaying() ) { yield return null; };

					// フェードアウト開始
					yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(0.5f);

					// 破棄
					advchapintro.DestorySelf();
					LoadUtil.Unload("data/advchapintro.unity3d");

					// One frame after the instance is destroyed and the bundle is unloaded, before
					// the lucy reset.
					yield return null;
				}
			}

			// Runs whether or not a title played, so the cache is always cleared and lucy
			// reinitialized with true before the transit to Adv2.
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CacheClear();
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.Initialize(true);
		}

		//--------------------------------------------------------------------------
		// テーマタイトル
		//--------------------------------------------------------------------------
		private IEnumerator CoThemaTtMgr()
		{
			//--- 背景の切り替え
			int ea = ((int)SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun - 3) % 11;
			// Position of the step in its 11-step cycle. ChaprunAdv has already incremented
			// chaprun, so subtracting 3 here gives the same position ChaprunAdv got with 2. For
			// example, old value 10 (position 8) is now 11, and (11 - 3) % 11 = 8 selects column
			// 0; position 10 selects column 1.
			int bgno = (ea == 8) ? 0 : 1;
			// The row is the already refreshed note.chapter, and the "BG" enum entry is found by
			// the table's background name.
			var bgN = UsrDef.GetEnums("BG").Find(x => x.Key == effectBgs[(int)SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter, bgno]);
			// The key is the name passed to the lucy loader.
			string bgf = bgN.Key;
			// bgno is reused to hold the enum value of that background, the number the loader
			// takes.
			bgno = bgN.Value;
			// Called with false before the background is loaded, whereas the cleanup at the end
			// passes true.
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.Initialize(false);
			// Loads the background into the BACK layer and then applies CoFade(0) to it before the
			// screen fades in.
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoLoad(Lucy.Type.BACK, bgf, bgno);
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoFade(0f);

			// Black-in over 0.5 seconds before the timed wait starts.
			yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackIn(0.5f);

			// Wait loop: it ends on the first frame where the summed frame time reaches
			// THEMATT_WAITTIME or the skip button is detected.
			float wtime = 0f;
			bool isRun = true;
			while (isRun)
			{
				wtime += Time.deltaTime;
				if (wtime >= THEMATT_WAITTIME)
				{
					isRun = false;
				}
				// Button state is polled once per frame, so a press shorter than a frame can be
				// missed.
				if ( Button.GetDirect(0, THEMATT_SKIP_BTN) )
				{
					isRun = false;
				}
				// One frame a pass; at least one frame always passes even when the skip button is
				// already held.
				yield return null;
			}

			// Fades back to black before the background is released, so the release is not
			// visible.
			yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(0.5f);

			// BGの解放
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CacheClear();
			// Clears the cache and reinitializes lucy with true, the same cleanup CoChapTtMgr ends
			// with.
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.Initialize(true);
		}

		//--------------------------------------------------------------------------
		// エンディングムービー
		//--------------------------------------------------------------------------
		private IEnumerator CoEndingMovie()
		{
			// ムービーの開始
			uint cancelflg = SingletonMonoBehaviour<QualalinGame>.Instance.penv.streams.Get(MOVIE_ED_IDX) ? 3U : 0U;
			// The seen flag was read before this call, so Play receives 0 the first time the movie
			// plays and 3 on every later viewing; setting the flag now records this viewing.
			SingletonMonoBehaviour<QualalinGame>.Instance.penv.streams.Set(MOVIE_ED_IDX);

			// CoBlackOff runs before playback starts and CoBlackOn after it ends, so the movie
			// plays between the two.
			yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOff(null);

			bool isComp = false;
			// Completion is reported only through the callback, which sets isComp.
			SingletonMonoBehaviour<QualalinLib>.Instance.mwsfd.Play(MOV_ED, cancelflg, () => { isComp = true; }, null, false);

			// Polls once per frame; if the completion callback never fires, the coroutine keeps
			// waiting.
			while (!isComp) { yield return null; }

			// Restores the black cover after the movie, so the ROLL step starts from black.
			yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOn(null);
		}

		/// <summary>
		/// Static, and called at the start of every CoChaprun pass. It only ORs bits into
		/// note.version and never clears any.
		/// </summary>
		public static void CheckNoEnd()
		{
			//--- ラブ指定
			int loveb = 0;
			// Flag numbers of the first and last love flags; the loop scans them in ascending
			// order.
			int gf2 = UsrDef.IntParse("GF", "GF_LOVE_01");
			int gf3 = UsrDef.IntParse("GF", "GF_LOVE_10");
			for (int i = gf2; i <= gf3; i++) {
				if (SingletonMonoBehaviour<QualalinGame>.Instance.gbal.gflag.Get(i)) {
					// loveb is the 1-based position of the first flag that is set. For example,
					// the third flag in the range gives loveb = 3.
					loveb = (i - gf2 + 1);
					break;
				}
			}
			// When a love flag is set, bits 0 to 10 are all set except bit loveb. For loveb = 3
			// that ORs in 0x7FF - 0x8 = 0x7F7.
			if (loveb > 0) {
				for (int i = 0; i < 11; i++) {
					if (i != loveb) {
						SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.version |= 1 << (i);
					}
				}
			}
			
			//--- 秘密TE
			int sc01 = UsrDef.IntParse("SC", "S_CT01_0");
			// Script flags come in groups of three consecutive numbers starting at S_CT01_0, one
			// group for each character bit from 1 to 10. For example, sc02 = S_CT01_0 + 3.
			int sc02 = sc01 + 3;
			int sc03 = sc02 + 3;
			int sc04 = sc03 + 3;
			int sc05 = sc04 + 3;
			int sc06 = sc05 + 3;
			int sc07 = sc06 + 3;
			int sc08 = sc07 + 3;
			int sc09 = sc08 + 3;
			int sc10 = sc09 + 3;

			var gbal = SingletonMonoBehaviour<QualalinGame>.Instance.gbal;
			// Each condition below compares this single chaprun value, so in any one pass at most
			// the conditions naming that exact step can match.
			PrjAssign.Chaprun chaprun = gbal.note.chaprun;

			// && binds tighter than ||, so each line is one case. The bit is set when the story is
			// at the named step and the group's script flag for that step is not set, or at the
			// named _09 step the chapter's main character is not the listed id.
			if (chaprun == PrjAssign.Chaprun.CHAP_10_08 && !gbal.scripts.Get(sc01) ||
			    chaprun == PrjAssign.Chaprun.CHAP_14_08 && !gbal.scripts.Get(sc01 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_16_08 && !gbal.scripts.Get(sc01 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_17_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_17] != PrjAssign.idCHR.KON))
			{
				// Bit n corresponds to the character in row n of the bust table in CoChapTtMgr:
				// bit 1 here, bit 2 for the next group, and so on up to bit 10.
				gbal.note.version |= 1 << 1;
			}
			// Same test for bit 2, using the second script group and the chapter 17 main
			// character.
			if (chaprun == PrjAssign.Chaprun.CHAP_09_08 && !gbal.scripts.Get(sc02) ||
			    chaprun == PrjAssign.Chaprun.CHAP_14_08 && !gbal.scripts.Get(sc02 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_17_08 && !gbal.scripts.Get(sc02 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_17_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_17] != PrjAssign.idCHR.HIJ))
			{
				gbal.note.version |= 1 << 2;
			}
			// Bit 3 uses the third group and checks the chapter 14 main character at CHAP_14_09.
			if (chaprun == PrjAssign.Chaprun.CHAP_04_08 && !gbal.scripts.Get(sc03) ||
			    chaprun == PrjAssign.Chaprun.CHAP_07_08 && !gbal.scripts.Get(sc03 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_09_10 && !gbal.scripts.Get(sc03 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_14_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_14] != PrjAssign.idCHR.OKI))
			{
				gbal.note.version |= 1 << 3;
			}
			// Bit 4 tests chapter 2 and 3 final steps and checks the chapter 6 main character at
			// CHAP_06_09.
			if (chaprun == PrjAssign.Chaprun.CHAP_02_10 && !gbal.scripts.Get(sc04) ||
			    chaprun == PrjAssign.Chaprun.CHAP_03_10 && !gbal.scripts.Get(sc04 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_06_08 && !gbal.scripts.Get(sc04 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_06_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_06] != PrjAssign.idCHR.KEI))
			{
				gbal.note.version |= 1 << 4;
			}
			// Bits 5 to 7 all check the chapter 16 main character at CHAP_16_09, each against its
			// own id.
			if (chaprun == PrjAssign.Chaprun.CHAP_02_08 && !gbal.scripts.Get(sc05) ||
			    chaprun == PrjAssign.Chaprun.CHAP_09_08 && !gbal.scripts.Get(sc05 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_14_08 && !gbal.scripts.Get(sc05 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_16_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_16] != PrjAssign.idCHR.NAG))
			{
				gbal.note.version |= 1 << 5;
			}
			if (chaprun == PrjAssign.Chaprun.CHAP_05_08 && !gbal.scripts.Get(sc06) ||
			    chaprun == PrjAssign.Chaprun.CHAP_10_08 && !gbal.scripts.Get(sc06 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_15_08 && !gbal.scripts.Get(sc06 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_16_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_16] != PrjAssign.idCHR.SAI))
			{
				gbal.note.version |= 1 << 6;
			}
			if (chaprun == PrjAssign.Chaprun.CHAP_04_08 && !gbal.scripts.Get(sc07) ||
			    chaprun == PrjAssign.Chaprun.CHAP_10_08 && !gbal.scripts.Get(sc07 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_15_08 && !gbal.scripts.Get(sc07 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_16_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_16] != PrjAssign.idCHR.HAR))
			{
				gbal.note.version |= 1 << 7;
			}
			// Bit 8 checks the chapter 13 main character at CHAP_13_09; CoChaprun's CHAP_13_03
			// jump lands on CHAP_13_07, before this step.
			if (chaprun == PrjAssign.Chaprun.CHAP_03_08 && !gbal.scripts.Get(sc08) ||
			    chaprun == PrjAssign.Chaprun.CHAP_05_08 && !gbal.scripts.Get(sc08 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_10_08 && !gbal.scripts.Get(sc08 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_13_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_13] != PrjAssign.idCHR.TOD))
			{
				gbal.note.version |= 1 << 8;
			}
			// Bit 9 checks the chapter 15 main character at CHAP_15_09.
			if (chaprun == PrjAssign.Chaprun.CHAP_04_08 && !gbal.scripts.Get(sc09) ||
			    chaprun == PrjAssign.Chaprun.CHAP_08_08 && !gbal.scripts.Get(sc09 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_14_08 && !gbal.scripts.Get(sc09 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_15_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_15] != PrjAssign.idCHR.YAM))
			{
				gbal.note.version |= 1 << 9;
			}
			// Bit 10, the last group, checks the chapter 12 main character at CHAP_12_09.
			if (chaprun == PrjAssign.Chaprun.CHAP_05_08 && !gbal.scripts.Get(sc10) ||
			    chaprun == PrjAssign.Chaprun.CHAP_10_08 && !gbal.scripts.Get(sc10 + 1) ||
			    chaprun == PrjAssign.Chaprun.CHAP_11_08 && !gbal.scripts.Get(sc10 + 2) ||
			    (chaprun == PrjAssign.Chaprun.CHAP_12_09 && gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_12] != PrjAssign.idCHR.RYO))
			{
				// Writes the highest bit this method sets; together with the love-flag loop it
				// covers bits 0 to 10.
				gbal.note.version |= 1 << 10;
			}
		}
	}
}
