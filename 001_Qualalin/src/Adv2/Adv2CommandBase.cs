/*
 * Interprets a parsed ADV script. Run steps through the message list given to SetMessage, looks
 * each function name up in the command table built in InitAwake, and either runs the command at
 * once or waits on its coroutine. Commands steer the shared cursor msgCnt through NextLabel and
 * XifNestNext, and Run advances it by one only when a command left it unchanged. Conditions are
 * evaluated by Formula, which resolves operands through FormulaGetValue, and branch state is kept
 * through SetXifStat. CmndAheadChkNameSame scans ahead of the cursor in a look-ahead mode that
 * keeps branch writes away from the saved script environment, then restores the cursor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Game;
using Qualalin.Common;
using DG.Tweening;
using System;
using Message = Qualalin.Adv.AdvScript.Data.Message;
using Label = Qualalin.Adv.AdvScript.Data.Label;

namespace Qualalin.Adv2 {
	public class Adv2CommandBase : Adv2ClassBase {
		[SerializeField] private Dictionary<string, Adv2CmdBase> cmdLst;
		[SerializeField] private List<Message> msgLst;
		[SerializeField] private List<Label> lblLst;
		/// <summary>
		/// Index of the message being executed. Commands that jump write it directly, and
		/// CmndAheadChkNameSame moves it for a while and then puts it back.
		/// </summary>
		[SerializeField] int msgCnt;
		/// <summary>
		/// msgidx of the most recent XMESS that ran. It is -1 after SetMessage until one runs.
		/// </summary>
		[SerializeField] int lastMsgIdx;

		public float speedTime;

		public int msgMaxRow;
		public int msgMaxCol;
		public int msgLastLen;

		[SerializeField, Header("CmndAhead")] bool isCmndAhead;
		[SerializeField] bool nameSameFlag;
		[SerializeField] bool faceClearFlag;
		public Dictionary<string, Adv2CmdBase> CmdLst { get { return cmdLst; } }
		public List<Message> MsgLst { get { return msgLst; } }
		public List<Label> LblLst { get { return lblLst; } }
		/// <summary>
		/// Branch state per nest level, 64 entries from InitAwake. It is filled from the saved
		/// script environment at the start of each look-ahead.
		/// </summary>
		public List<int> xif;

		/// <summary>
		/// autoSaveFlag blocks CoAutoSave while it is set, and sceneAutoSaveFlag marks that a SCENE
		/// auto save already finished for the current message list. SetMessage clears both flags,
		/// while XLOAD clears only the first.
		/// </summary>
		bool autoSaveFlag;
		bool sceneAutoSaveFlag;
	
		public bool NameSameFlag {
			get { return nameSameFlag; }
			set { nameSameFlag = value; }
		}
		public bool FaceClearFlag {
			get { return faceClearFlag; }
			set { faceClearFlag = value; }
		}

		protected override void InitAwake() {
			cmdLst = new Dictionary<string, Adv2CmdBase>();
			msgMaxRow = 0;
			msgMaxCol = 0;
			msgLastLen = 0;
			isCmndAhead = false;
			NameSameFlag = false;
			FaceClearFlag = false;
			xif = new List<int>(64);
			for (int i = 0; i < 64; i++) {
				xif.Add(0);
			}
			autoSaveFlag = false;
			// Each command is keyed by its type name minus the "Qualalin.Adv2.Adv2Cmd" prefix, e.g.
			// Adv2CmdXMESS becomes "XMESS". Dictionary.Add throws on a duplicate key, so each type
			// may be registered only once.
			CmdLstAdd(new Adv2CmdXEOS());
			CmdLstAdd(new Adv2CmdXOMKEOS());
			CmdLstAdd(new Adv2CmdXBTNWAI());
			CmdLstAdd(new Adv2CmdXWAI());
			CmdLstAdd(new Adv2CmdXCLR());
			CmdLstAdd(new Adv2CmdXWCR());
			CmdLstAdd(new Adv2CmdXWTM());
			CmdLstAdd(new Adv2CmdXWXA());
			CmdLstAdd(new Adv2CmdXWXB());
			CmdLstAdd(new Adv2CmdXMSGN());
			CmdLstAdd(new Adv2CmdXMESS());
			CmdLstAdd(new Adv2CmdMSTD());
			CmdLstAdd(new Adv2CmdMRND());
			CmdLstAdd(new Adv2CmdXMON());
			CmdLstAdd(new Adv2CmdXMOF());
			CmdLstAdd(new Adv2CmdXSON());
			CmdLstAdd(new Adv2CmdXSOF());
			CmdLstAdd(new Adv2CmdXSTR());
			CmdLstAdd(new Adv2CmdXLOAD());
			CmdLstAdd(new Adv2CmdXAUTOSAVE_SCENE());
			CmdLstAdd(new Adv2CmdXBGTEXT());
			CmdLstAdd(new Adv2CmdXDGST());
			CmdLstAdd(new Adv2CmdXCCTER());

			CmdLstAdd(new Adv2CmdXABL());
			CmdLstAdd(new Adv2CmdGABL());
			CmdLstAdd(new Adv2CmdCABL());
			CmdLstAdd(new Adv2CmdGODR());
			CmdLstAdd(new Adv2CmdGTRSID());
			CmdLstAdd(new Adv2CmdXPLACE());
			CmdLstAdd(new Adv2CmdXCMNT());
			CmdLstAdd(new Adv2CmdXIF());
			CmdLstAdd(new Adv2CmdXELSEIF());
			CmdLstAdd(new Adv2CmdXELSE());
			CmdLstAdd(new Adv2CmdXENDIF());
			CmdLstAdd(new Adv2CmdXFADE());
			CmdLstAdd(new Adv2CmdXLCYDRAW());
			CmdLstAdd(new Adv2CmdXPATIEX());
			CmdLstAdd(new Adv2CmdXPATI());
			CmdLstAdd(new Adv2CmdXPAKU());
			CmdLstAdd(new Adv2CmdXSOB());
			CmdLstAdd(new Adv2CmdXSOE());
			CmdLstAdd(new Adv2CmdXLSB());
			CmdLstAdd(new Adv2CmdXLSE());
			CmdLstAdd(new Adv2CmdXBOB());
			CmdLstAdd(new Adv2CmdXBOE());
			CmdLstAdd(new Adv2CmdXBOBL());
			CmdLstAdd(new Adv2CmdXBOEL());
			CmdLstAdd(new Adv2CmdXEMOTE_SET());
			CmdLstAdd(new Adv2CmdXEMOTE_RUN());
			CmdLstAdd(new Adv2CmdXEMOTE_WAI());
			CmdLstAdd(new Adv2CmdXSPEFFECT());
			CmdLstAdd(new Adv2CmdSBGM());
			CmdLstAdd(new Adv2CmdSNSE());
			CmdLstAdd(new Adv2CmdSESE());
			CmdLstAdd(new Adv2CmdSMEM());
			CmdLstAdd(new Adv2CmdXHERO());
			CmdLstAdd(new Adv2CmdGON());
			CmdLstAdd(new Adv2CmdGSG());
			CmdLstAdd(new Adv2CmdGNG());
			CmdLstAdd(new Adv2CmdGSS());
			CmdLstAdd(new Adv2CmdGNS());
			CmdLstAdd(new Adv2CmdPGF());
			CmdLstAdd(new Adv2CmdPSF());
			CmdLstAdd(new Adv2CmdGSH());
			CmdLstAdd(new Adv2CmdGNH());
			CmdLstAdd(new Adv2CmdFSS());
			CmdLstAdd(new Adv2CmdFSG());
			CmdLstAdd(new Adv2CmdFCS());
			CmdLstAdd(new Adv2CmdFCG());
			CmdLstAdd(new Adv2CmdGRND());
			CmdLstAdd(new Adv2CmdGPERND());
			CmdLstAdd(new Adv2CmdXTWEEN());
			CmdLstAdd(new Adv2CmdXTWEEN_WAIT());
			CmdLstAdd(new Adv2CmdXTWEEN_SET_APOS());
			CmdLstAdd(new Adv2CmdXTWEEN_SET_RGBA());
			CmdLstAdd(new Adv2CmdXEOB());
			CmdLstAdd(new Adv2CmdXEOE());
			CmdLstAdd(new Adv2CmdXCAMERAPLAY_BEG());
			CmdLstAdd(new Adv2CmdXCAMERAPLAY_WAI());
			CmdLstAdd(new Adv2CmdXSPD_STT());
			CmdLstAdd(new Adv2CmdXSPD_END());
		}

		public override void Init() {
			// Only the cursor is reset; the message list, the label list and the command table
			// stay as they are.
			this.msgCnt = 0;
		}

		protected void CmdLstAdd(Adv2CmdBase cmdbase) {
			cmdbase.SetEngine(engine);
			cmdLst.Add(cmdbase.ToString().Replace("Qualalin.Adv2.Adv2Cmd", ""), cmdbase);
		}

		public void SetMessage(List<Message> cMessageLst) {
			msgLst = cMessageLst;
			// Resets the auto save gates, so a newly set script may auto save again, including one
			// more SCENE save.
			lastMsgIdx = -1;
			sceneAutoSaveFlag = false;
			autoSaveFlag = false;
		}

		public void SetLabel(List<Label> cLabelLst) {
			lblLst = cLabelLst;
		}

		/// <summary>
		/// Coroutine that runs from index iCnt to the end of the list, or until a command's Exit
		/// reports true. The outer loop serves only XLOAD: after the new scenario loads, execution
		/// restarts from engine.CoLoadScenarioStartLine and the list count is read again.
		/// </summary>
		public IEnumerator Run(int iCnt = 0, Action<Adv2Engine.ResultData> callback = null) {
			while (true) {
				int nowcnt = iCnt;
				msgCnt = iCnt;
				var msgMax = msgLst.Count;
				var reload = false;
				while (msgCnt < msgMax) {
					var cmd = msgLst[msgCnt].function;
					nowcnt = msgCnt;
					// Messages with no function are stepped over without running any command.
					if (String.IsNullOrEmpty(cmd)) { msgCnt++; }
					else {
						cmdLst.ContainsKey(cmd);
						// An unregistered function name makes this indexer throw
						// KeyNotFoundException, so every name in a script must match a key added
						// in InitAwake.
						var cmdbase = cmdLst[cmd];
						// XLOAD always runs synchronously, then breaks out of the inner loop so
						// that the outer loop can start over on the loaded scenario.
						if (cmd == "XLOAD") {
							cmdbase.Pre(msgLst[msgCnt]);
							cmdbase.Run();
							QualalinGame.Instance.lucy.Initialize();
							yield return Adv2Engine.CoLoadSceneario(QualalinGame.Instance.gbal.adv2.scriptInf);
							iCnt = engine.CoLoadScenarioStartLine;
							autoSaveFlag = false;
							reload = true;
							break;
						}
						if (cmd == "XMESS") {
							lastMsgIdx = msgLst[msgCnt].msgidx;
						}
						// Pre receives the message and returns the run type. Enumerator commands
						// are awaited across frames, and all others run within this frame.
						var type=cmdbase.Pre(msgLst[msgCnt]);
						if (type == Adv2CmdBase.RunType.Enumerator) {
							yield return cmdbase.CoRun();
						}
						else {
							cmdbase.Run();
						}
						if (cmdbase.Exit()) { yield break; }
						if (nowcnt == msgCnt) { msgCnt++; }
					}
				}
				if (reload) { continue; }
				break;
			}
		}
		/// <summary>
		/// Parses a duration and falls back to fDefTime when parsing fails; it returns 0 while
		/// message skip is on. ("1.5", 0.3) gives 1.5 and ("x", 0.3) gives 0.3, and either gives 0
		/// during skip.
		/// </summary>
		public static float GetTime(string szTime, float fDefTime) {
			float ftime;
			if (float.TryParse(szTime, out ftime) == false) { ftime = fDefTime; }
			if (SingletonMonoBehaviour<Adv2Engine>.Instance.Input.MsgSkipFlag) { ftime = 0f; }
			return ftime;
		}

		/// <summary>
		/// Calls callback once per frame with progress from 0 to 1, and ends after the frame on
		/// which 1 was passed. Lerp clamps, so with duration 0.5 and frames of 0.2 s it reports
		/// 0.4, 0.8 and 1. A duration of 0 reports 1 on the first frame whose deltaTime is
		/// positive.
		/// </summary>
		public static IEnumerator WhileTime(float duration, Action<float> callback) {
			var fdeg = 0.0f;
			var ftime = 0.0f;
			do {
				ftime += Time.deltaTime;
				fdeg = Mathf.Lerp(0, 1f, ftime / duration);
				callback(fdeg);
				yield return null;
			} while (fdeg < 1f);
		}

		/// <summary>
		/// Moves the cursor to the line of the first label named szLabel and returns true. An
		/// unknown name returns false and leaves msgCnt unchanged. Adv2.SetScrblks is called only
		/// outside look-ahead, so a look-ahead scan makes no such call.
		/// </summary>
		public bool NextLabel(string szLabel) {
			var label = lblLst.Find(x => x.name == szLabel);
			if (label == null) { return false; }
			if (!isCmndAhead) {
				Adv2.SetScrblks(engine.ScriptIndx, lblLst.IndexOf(label));
			}
			msgCnt = label.line;
			return true;
		}

		public void GbalSave() {
		}

		/// <summary>
		/// The save runs only when every gate passes: not in omake mode, the option is not NONE, a
		/// SCENE or BRANCH option matches eMode (any other option value accepts every eMode), no
		/// SCENE save has finished for this script, and autoSaveFlag is clear. For example, option
		/// BRANCH with eMode SCENE ends at once.
		/// </summary>
		public IEnumerator CoAutoSave(Options.OP_AUTO_SAVE_MODE eMode) {
			if (Adv2Engine.IsOmake(false)) { yield break; }
			if (QualalinGame.Instance.penv.options.AutoSaveMode == Options.OP_AUTO_SAVE_MODE.NONE) { yield break; }
			if ((QualalinGame.Instance.penv.options.AutoSaveMode == Options.OP_AUTO_SAVE_MODE.SCENE
				|| QualalinGame.Instance.penv.options.AutoSaveMode == Options.OP_AUTO_SAVE_MODE.BRANCH)
				&& QualalinGame.Instance.penv.options.AutoSaveMode != eMode) { yield break; }
			if (eMode == Options.OP_AUTO_SAVE_MODE.SCENE && sceneAutoSaveFlag) { yield break; }
			if (autoSaveFlag) { yield break; }
			SingletonMonoBehaviour<Adv2Engine>.Instance.GbalSave();
			yield return QualalinGame.Instance.saveMain.CoQuickAndAutoSave(SaveMain.QuickAutoType.Auto, -1);
			if (QualalinGame.Instance.saveMain.ResultQuickAndAuto) {
				// Only a successful quick or auto save reaches the menu. The first callback sets
				// autoSaveFlag to block further saves; the second clears it and, for SCENE, marks
				// the scene as saved.
				SingletonMonoBehaviour<MainMenu>.Instance.AutoSave(eMode, () => {
					autoSaveFlag = true;
				}, () => {
					autoSaveFlag = false;
					if (eMode == Options.OP_AUTO_SAVE_MODE.SCENE) { sceneAutoSaveFlag = true; }
				});
			}
		}

		/// <summary>
		/// Evaluates a condition made of four-word groups starting at iStart: left operand,
		/// operator (C_LT, C_LTE, C_EQU, C_NEQ, C_GT, C_GTE), right operand and connector. C_AND
		/// and C_OR groups are tallied. The first group with any other connector ends the
		/// expression and is tallied under the previous group's connector. A lone group returns its
		/// own result; otherwise every AND group must hold, and if any OR group exists, at least
		/// one of them must hold. Reaching iEnd without such an ending group returns false.
		/// </summary>
		public bool Formula(string[] aszArgument, int iStart = 1, int iEnd = -1) {
			int iKeyResult = 0;  //条件結果
			int iKeyNand = 0;    //条件セット件数(AND時)
			int iKeyNres = 0;    //AND [継続不許可までの結果]
			int iKeyOand = 0;    //条件セット件数(OR時)
			int iKeyOres = 0;    //OR  [継続不許可までの結果]
			int iKeyNest = 0;    //XIFネスト階層数
			int iKeyNdflag = 0;  //AND異常データフラグ
			if (iEnd == -1) { iEnd = aszArgument.Length; }
			while (iStart < iEnd) {
				int iKeyVa1, iKeyValue;
				int iFlgResult = 0;
				// A group whose two operands can't both be resolved is skipped and counts toward
				// nothing. An unknown operator leaves the result at 0.
				if (FormulaGetValue(aszArgument[iStart], out iKeyVa1) == true
					&& FormulaGetValue(aszArgument[iStart + 2], out iKeyValue) == true) {
					switch (aszArgument[iStart + 1]) {
						case "C_LT": iFlgResult = (iKeyVa1 < iKeyValue) ? 1 : 0; break;
						case "C_LTE": iFlgResult = (iKeyVa1 <= iKeyValue) ? 1 : 0; break;
						case "C_EQU": iFlgResult = (iKeyVa1 == iKeyValue) ? 1 : 0; break;
						case "C_NEQ": iFlgResult = (iKeyVa1 != iKeyValue) ? 1 : 0; break;
						case "C_GT": iFlgResult = (iKeyVa1 > iKeyValue) ? 1 : 0; break;
						case "C_GTE": iFlgResult = (iKeyVa1 >= iKeyValue) ? 1 : 0; break;
					}
				} else {
					iStart += 4;
					continue;
				}
				iKeyNest++;
				switch (aszArgument[iStart + 3]) {
					case "C_AND":
						if (iFlgResult > 0) { iKeyNres++; }
						iKeyNand++; break;
					case "C_OR":
						if (iFlgResult > 0) { iKeyOres++; }
						iKeyOand++; break;
					default:
						// aszArgument[iStart - 1] is the connector of the previous group. Take the
						// words 1 C_LT 2 C_AND 3 C_EQU 3 followed by any other connector: the
						// first group gives AND 1 of 1, and the last group is added as AND to give
						// 2 of 2, so the result is true. With 3 C_EQU 4 in the last group it would
						// be 1 of 2 and false.
						if (iStart > 1) {
							switch (aszArgument[iStart - 4 + 3]) {
								case "C_AND":
									if (iFlgResult > 0) { iKeyNres++; }
									iKeyNand++; break;
								case "C_OR":
									if (iFlgResult > 0) { iKeyOres++; }
									iKeyOand++; break;
							}
						}
						if (iKeyNest == 1) { return iFlgResult > 0; }
						if (iKeyNand > 0 && iKeyNres != iKeyNand) { return false; }
						if (iKeyOand > 0 && iKeyOres <= 0) { return false; }
						return true;
				}
				iStart += 4;
			}
			return false;
		}

		// 式の値を返す
		protected bool SetFormulaValue(int iValue, out int iResult) {
			iResult = iValue;
			return true;
		}

		/// <summary>
		/// Parses szValue through UsrDef.EnumTryParse with szKey and accepts it only within 0..iMax
		/// inclusive, or any non-negative value when iMax is -1. With iMax 10, the value 10 is
		/// accepted and 11 is rejected. A rejection returns false with iResult set to -1.
		/// </summary>
		protected bool FormulaGetValueIndx(string szKey, string szValue, int iMax, out int iResult) {
			int iNum;
			if (UsrDef.EnumTryParse(szKey, szValue, out iNum) == true) {
				if (iMax == -1) {
					if (0 <= iNum) {
						iResult = iNum;
						return true;
					}
				} else {
					if (0 <= iNum && iNum <= iMax) {
						iResult = iNum;
						return true;
					}
				}
			}
			iResult = -1;
			return false;
		}

		/// <summary>
		/// Splitting on these with empty entries removed turns "C_GF(12)" into ["C_GF", "12"],
		/// while "C_TRUE" stays one part.
		/// </summary>
		string[] formulaSplitStr = new string[] { "|", "(", ")" };

		/// <summary>
		/// Turns one operand into an int. Two-part operands read a game value, with flags mapped to
		/// 1 or 0. One-part operands are C_TRUE, C_FALSE, an integer literal or an ID_ name; any
		/// other one-part word is offered to PrjFormulaGetValue and then to the DEF enum. Any other
		/// part count returns false with -1.
		/// </summary>
		bool FormulaGetValue(string szArg, out int iResult) {
			string[] aszEnum = szArg.Split(formulaSplitStr, StringSplitOptions.RemoveEmptyEntries);
			int iNum = -1;
			bool bResult = false;
			iResult = -1;
			if (aszEnum.Length == 2) {
				switch (aszEnum[0]) {
					//iResult：1=True 0=False
					case ("C_SC"):
						bResult = FormulaGetValueIndx("SC", aszEnum[1], UsrDef.FILE_MAX_SCR, out iNum);
						if (bResult) { iResult = (QualalinGame.Instance.gbal.scripts.Get(iNum)) ? 1 : 0; }
						break;
					case ("C_BLK"):
						iResult = -1;////////////////////////////////////////////////// 未実装
						break;
					case ("C_GF"):
						bResult = FormulaGetValueIndx("GF", aszEnum[1], UsrDef.FLAG_MAX_GLB, out iNum);
						if (bResult) { iResult = (QualalinGame.Instance.gbal.gflag.Get(iNum)) ? 1 : 0; }
						break;
					case ("C_SF"):
						bResult = FormulaGetValueIndx("SF", aszEnum[1], UsrDef.FLAG_MAX_SYS, out iNum);
						if (bResult) { iResult = (QualalinGame.Instance.penv.sysflag.Get(iNum)) ? 1 : 0; }
						break;
					case ("C_GH"):
						// C_GH ignores its argument and resolves the id of the current heroine
						// from the note.
						bResult = FormulaGetValueIndx("ID", QualalinGame.Instance.gbal.note.heroine, (int)PrjAssign.idCHR.MAX, out iNum);
						if (bResult) { iResult = iNum; }
						break;
					case ("C_FEEL"):
					// Both names read the same entry of the trust table.
					case ("C_TRUST"):
						bResult = FormulaGetValueIndx("ID", aszEnum[1], (int)PrjAssign.idCHR.MAX, out iNum);
						if (bResult) { iResult = QualalinGame.Instance.gbal.note.trust[iNum]; }
						break;
					case ("C_CCTER"):
						bResult = FormulaGetValueIndx("CC", aszEnum[1], UsrDef.FLAG_MAX_CCTER, out iNum);
						if (bResult) { iResult = QualalinGame.Instance.gbal.ccter.Get(iNum); }
						break;
					default:
						// Unknown two-part names go to the project hook, which reports failure in
						// this class.
						bResult = PrjFormulaGetValue(aszEnum, out iResult);
						break;
				}
			} else if (aszEnum.Length == 1) {
				switch (aszEnum[0]) {
					case ("C_TRUE"):
						iResult = 1;
						bResult = true;
						break;
					case ("C_FALSE"):
						iResult = 0;
						bResult = true;
						break;
					default:
						if (Int32.TryParse(aszEnum[0], out iNum) == true) {
							iResult = iNum;
							bResult = true;
						} else {
							if (aszEnum[0].Length >= 6 && aszEnum[0].Substring(0, 3) == "ID_") {
								bResult = FormulaGetValueIndx("ID", aszEnum[0], (int)PrjAssign.idCHR.IDMAX, out iNum);      //ID妖怪とヒロインで、MAX合計値で判定する
								if (bResult == true) { iResult = iNum; }
							} else {
								// Names that the project hook rejects are tried as a DEF enum
								// value with no upper bound.
								bResult = PrjFormulaGetValue(aszEnum, out iResult);
								if (bResult == false) {
									bResult = FormulaGetValueIndx("DEF", aszEnum[0], -1, out iNum);
									if (bResult == true) { iResult = iNum; }
								}
							}
						}
						break;
				}
			}
			return bResult;
		}

		/// <summary>
		/// XifNest /next後にしている理由は、再帰条件でメモリエラーがおきてしまうのを回避するため
		/// </summary>
		public void XifNestNext(string szMyCmd,string szNestIdx) {
			var idx = msgCnt;
			bool kick = false;
			while (!kick) {
				idx++;
				if (msgLst[idx].function=="XELSEIF"||
					msgLst[idx].function=="XELSE"||
					msgLst[idx].function=="XENDIF") {
					if (msgLst[idx].argument[0] == szNestIdx) {
						msgCnt = idx;
						kick = true;
					}
				}
			}
		}

		/// <summary>
		/// Hook for project-specific operands. Returning false lets FormulaGetValue fall back to
		/// the DEF enum for one-part names.
		/// </summary>
		protected virtual bool PrjFormulaGetValue(string[] aszArg, out int iResult){
			iResult = -1;
			return false;
		}

		/// <summary>
		/// Outside look-ahead the state is written to the saved script environment. During
		/// look-ahead it goes to engine.Command.xif, and the saved array is left as it was.
		/// </summary>
		public void SetXifStat(int iNestIdx, int iStat) {
			if (isCmndAhead == false) { QualalinGame.Instance.gbal.adv2.scriptEnv.xif[iNestIdx] = iStat; }
			else { engine.Command.xif[iNestIdx] = iStat; }
		}

		/// <summary>
		/// Reads from the same place that SetXifStat writes to, chosen by isCmndAhead.
		/// </summary>
		public int GetXifStat(int iNestIdx) {
			if (isCmndAhead == false) {
				return QualalinGame.Instance.gbal.adv2.scriptEnv.xif[iNestIdx];
			}
			else { 
				return engine.Command.xif[iNestIdx]; 
			}
		}
	
		/// <summary>
		/// Scans forward from the message after the cursor to the next XMESS and reports whether
		/// its speaker equals szName; the result is also stored in NameSameFlag. The scan ends with
		/// false at XEOS, at XLOAD, at the end of the list, or at XOMKEOS in omake mode; outside
		/// omake mode XOMKEOS is stepped over.
		/// </summary>
		public bool CmndAheadChkNameSame(string szName) {
			var chk = true;
			var endidx = msgCnt;
			var max = msgLst.Count;
			bool nameSame = false;
			var faceClear = "";
			// Seeds the look-ahead branch state from the saved state before isCmndAhead redirects
			// SetXifStat and GetXifStat.
			for (int i = 0; i < 64; i++) {
				xif[i] = QualalinGame.Instance.gbal.adv2.scriptEnv.xif[i];
			}
			isCmndAhead = true;
			msgCnt++;
			while (chk) {
				if (msgCnt >= max) { chk = false; break; }
				switch (msgLst[msgCnt].function) {
					case ("XEOS"):
					case ("XLOAD"):
						chk = false;
						nameSame = false;
						break;
					case ("XOMKEOS"):
						if (Adv2Engine.IsOmake(false)) {
							chk = false;
							nameSame = false;
						} else {
							msgCnt++;
						}
						break;
					case ("XMESS"):
						chk = false;
						faceClear = msgLst[msgCnt].name;
						nameSame = szName == faceClear;
						break;
					// These commands run during the scan with isCmndAhead set. As in Run, the
					// cursor is advanced only if the command left it in place.
					case ("GON"):
					case ("GSG"):
					case ("GNG"):
					case ("GSS"):
					case ("GNS"):
					case ("PGF"):
					case ("PSF"):
					case ("GSH"):
					case ("GNH"):
					case ("GABL"):
					case ("CABL"):
					case ("GODR"):
					case ("GTRSID"):
						var aheadCnt = msgCnt;
						cmdLst[msgLst[msgCnt].function].Pre(msgLst[msgCnt]);
						cmdLst[msgLst[msgCnt].function].Run();
						if (aheadCnt == msgCnt) { msgCnt++; }
						break;
					// A true SubRun steps into the branch. Otherwise msgCnt is not advanced here
					// and stays wherever SubRun left it.
					case ("XIF"):
						cmdLst[msgLst[msgCnt].function].Pre(msgLst[msgCnt]);
						if (((Adv2CmdXIF)cmdLst[msgLst[msgCnt].function]).SubRun()) {
							msgCnt++;
						}
						break;
					case ("XELSEIF"):
						cmdLst[msgLst[msgCnt].function].Pre(msgLst[msgCnt]);
						if (((Adv2CmdXELSEIF)cmdLst[msgLst[msgCnt].function]).SubRun()) {
							msgCnt++;
						}
						break;
					case ("XELSE"):
						cmdLst[msgLst[msgCnt].function].Pre(msgLst[msgCnt]);
						if (((Adv2CmdXELSE)cmdLst[msgLst[msgCnt].function]).SubRun()) {
							msgCnt++;
						}
						break;
					default:
						msgCnt++;
						break;
				}
			}
			// The cursor and the mode are restored whatever the scan found.
			isCmndAhead = false;
			msgCnt = endidx;
			NameSameFlag = nameSame;
			// FaceClearFlag is false only when the next speaker is the fixed name in this literal.
			// A scan that found no XMESS leaves an empty name and sets it true. For example,
			// szName "A" followed by an XMESS spoken by "A" returns true.
			FaceClearFlag = faceClear != "主人公";
			return NameSameFlag;
		}
	}
}
