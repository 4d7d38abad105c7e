/*
 * Drives the name entry screen. After an opening dialog closes, a per-frame coroutine moves a
 * cursor between the last-name field, the first-name field and a finish button, focuses fields for
 * typing, and answers back requests with confirm dialogs. inputCurrent holds the cursor target.
 * oldInputCurrent remembers which name field to return to when leaving the finish button, and
 * entering tracks whether a confirm press already focused a field. Finishing can play a character
 * voice when the entered name matches an entry in a fixed table and the language is Japanese. The
 * loop runs until runningStat is no longer Busy, then ModeFot runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Qualalin.Game;
using Qualalin.Common;
using static Qualalin.Lib.Joycon;
using Qualalin.Lib;
using Button = Qualalin.Lib.Joycon.Button;
using Qualalin.Util;

namespace Qualalin.Name
{
	public class NameMgr : NameMgrBase
	{
		/// <summary>
		/// Index 0 is shown while a name field has the cursor and index 1 while the finish button
		/// has it, so at least two entries are required.
		/// </summary>
		[SerializeField][Header("Help")] private List<GameObject>			helpObjs;

#pragma warning disable CS0108 // メンバーは継承されたメンバーを非表示にします。new キーワードがありません
		/// <summary>
		/// These hide same-named base members; base-class code keeps using its own copies, so only
		/// this class's code sees these values.
		/// </summary>
		private bool	entering		=	false;
		private InputType		oldInputCurrent;
#pragma warning restore CS0108 // メンバーは継承されたメンバーを非表示にします。new キーワードがありません

		// カーソルの位置移動と状態、切り替え
		protected override void CursorSet( InputType eInputType, bool bActive = true )
		{
			base.CursorSet(eInputType, bActive);
			// Every cursor move sets entering. The next confirm press on an unfocused field
			// therefore only clears the flag, and the press after that focuses the field.
			entering		=	true;
			if (eInputType	==	InputType.Finish) {
				helpObjs[0].SetActive( false );
				helpObjs[1].SetActive( true );
			}
			else {
				helpObjs[0].SetActive( true );
				helpObjs[1].SetActive( false );
			}
		}

		// モード初期
		override protected IEnumerator ModeIni()
		{
			// Starting from the last-name field means leaving the finish button before any move
			// returns there.
			oldInputCurrent =	InputType.LName;
			yield return base.ModeIni();
		}

		// モード実行
		override protected IEnumerator ModeRun()
		{
			runmode			=	"run";
			// 初回ダイアログ表示、Aボタンでダイアログ閉じて入力状態へ
			{
				var dialog_name		=	"";
				// The callback hands back the generated dialog's name, which the wait loop below
				// polls until the dialog is no longer busy.
				yield return CmnDialog.CoShown(
					x => dialog_name = x,// 生成されたダイアログの名前を記録
					PrjDialog.Msg.NameStart, CmnDialog.ButtonType.Ok, () => { }, () => { });
				while (CmnDialog.IsBusy(dialog_name)) {
					yield return null;
				}
			}
			runningStat		=	RunningStat.Busy;
			TouchRejecter.Instance.Touch(true);

			// カーソル初期化
			inputCurrent	=	InputType.LName;
			CursorSet( inputCurrent, false );
			oldInputCurrent =	inputCurrent;

			ButtonHelp.Type	type;
			isTextInput		=	false;
			while (runningStat==RunningStat.Busy) {
				// The help bar's type is read once per frame; Apply shares the branch of the East
				// button and Back shares the branch of the North button.
				type				=	buttonHelp == null ? ButtonHelp.Type.None : buttonHelp.GetHelpTypeAndRightClicked();
				// Left/right swaps between the two name fields, and from the finish button it
				// returns to the remembered field. A null inputField makes the comparison false,
				// so an entry without a field ignores left/right, and so does a field that is
				// focused for typing.
				if (Button.GetTrigger(0, (uint)Joycon.JoyconKey.D.L) || Button.GetTrigger(0, (uint)Joycon.JoyconKey.D.R)) {
					if (infos[(int)inputCurrent].inputField?.isFocused == false) {
						if (inputCurrent==InputType.LName) {
							inputCurrent		=	 InputType.FName;
						}
						else if(inputCurrent==InputType.FName) {
							inputCurrent		=	InputType.LName;
						}
						else /* Finish */ {
							inputCurrent		=	oldInputCurrent;
						}
						// The enum value indexes infos and that entry's InputType then becomes
						// current, so an entry's type decides where the cursor really lands.
						inputCurrent			=	infos[(int)inputCurrent].InputType;
						CursorSetParent( infos[(int)inputCurrent].cursorParent );
						EventSystem.current.SetSelectedGameObject(null);
						// Remember the field so a later move away from the finish button comes
						// back to it.
						oldInputCurrent			=	inputCurrent;
						SoundUtil.Sse.Play("SSE_004");		// 文字送り
					}
				}
				else if (Button.GetTrigger(0, (uint)Joycon.JoyconKey.D.U) || Button.GetTrigger(0, (uint)Joycon.JoyconKey.D.D)) {
					// On the finish button up/down skips the focus test; on a name field it works
					// only while the field is unfocused. Both directions toggle between the finish
					// button and the remembered field.
					if ((inputCurrent!=InputType.Finish && infos[(int)inputCurrent].inputField?.isFocused==false) || inputCurrent==InputType.Finish) {
						if (inputCurrent!=InputType.Finish) {
							oldInputCurrent		=	inputCurrent;
							inputCurrent		=	InputType.Finish;
						}
						else {
							inputCurrent		=	oldInputCurrent;
						}
						inputCurrent			=	infos[(int)inputCurrent].InputType;
						CursorSetParent( infos[(int)inputCurrent].cursorParent );
						EventSystem.current.SetSelectedGameObject(null);
						SoundUtil.Sse.Play("SSE_004");		// 文字送り
					}
				}
				else if(Button.GetTrigger(0, (uint)Joycon.JoyconKey.D.East) || type == ButtonHelp.Type.Apply) {
					// On a name field, confirm alternates. With entering false it focuses the
					// field; with entering true and the field unfocused it only clears the flag,
					// so the next press focuses it again.
					if (inputCurrent!=InputType.Finish) {
						EventSystem.current.SetSelectedGameObject(null);
						if ( ! entering) {
							if (infos[(int)inputCurrent].inputField?.isFocused == false) {
								infos[(int)inputCurrent].inputField?.ActivateInputField();
								entering	=	true;
								SoundUtil.Sse.Play("SSE_000");
							}
						}
						else {
							if (infos[(int)inputCurrent].inputField?.isFocused == false && entering) {
								entering	=	false;
							}
						}
					}
					else {
						// On the finish button, confirm does the same as clicking it.
						OnClickedFinishButton();
					}
				}
				else if (Mouse.IsLeftClick(false) || Mouse.IsRightClick()) {
					GameObject	currobj	=	EventSystem.current.currentSelectedGameObject;
					NameInputInfo info = null;
					if (currobj != null) {
						// Entries are matched by GameObject name, not by reference, and null
						// entries are skipped; an unmatched selection changes nothing.
						info		=	infos.Find( x => x != null && x.selectedObj.name == currobj.name );
						if (info != null) {
							inputCurrent		=	info.InputType;
							CursorSet(inputCurrent, true);
							SoundUtil.Sse.Play("SSE_000");
						}
					}
					else {
						// Clicking where nothing becomes selected leaves editing mode once the
						// field has lost focus.
						if (infos[(int)inputCurrent].inputField?.isFocused == false && entering) {
							entering	=	false;
						}
					}
				}
				// This check is outside the else-if chain, so back is handled even in a frame
				// where another input also fired.
				if (Button.GetTrigger(0, (uint)Joycon.JoyconKey.D.North) || type == ButtonHelp.Type.Back) {
					entering	=	false;
					// A true stat on the current entry consumes one back press without opening a
					// dialog; stat is reset after every back press.
					if ( ! infos[(int)inputCurrent].stat) {
						SoundUtil.Sse.Play("SSE_000");
						// backMode picks which confirm dialog opens, and the loop waits for that
						// dialog coroutine before reading input again.
						if (backMode == Process.Mode.Title) {
							yield return CoDialogReturnTitle();
						}
						else {
							yield return CoDialogSetDefault();
						}
					}
					infos[(int)inputCurrent].stat	=	false;
				}
				
				yield return null;
			}
			yield return ModeFot();
		}

		// 終了ボタンの処理
		override public void OnClickedFinishButton()
		{
			// Only a name field is remembered, so returning from Finish never lands on Finish
			// itself.
			if (inputCurrent != InputType.Finish) {
				oldInputCurrent	=	inputCurrent;
			}
			inputCurrent		=	InputType.Finish;
			inputCurrent		=	infos[(int)inputCurrent].InputType;
			CursorSetParent( infos[(int)inputCurrent].cursorParent );
			// Short-circuit evaluation runs the voice check only when both fields have text. The
			// plain sound plays only when no name voice matched, since NameCheckVoice plays its
			// own voice on a match.
			if (infos[(int)InputType.LName].inputField.text	!= ""	&&
				infos[(int)InputType.FName].inputField.text	!= ""	&&
				! NameCheckVoice()) {
				SoundUtil.Sse.Play("SSE_000");
			}
			base.OnClickedFinishButton();
		}

		public void OnClickedSelectName(int setInputType) 
		{
		}

		// ユニコードがヨミのスペース混合だと比較できなかったので、苦肉の策で文字分割して比較
		private bool NameCheckVoice()
		{
			// Each table entry is split at its space into a part compared with the last-name field
			// and a part compared with the first-name field, and both must match exactly. max
			// equals the table length of 63 entries, and seriesname holds the voice key for the
			// same index.
			int				i, j;
			int				max =	63, check = 0;
			string[]		matchname     = { "近藤 勇",     "島崎 勝太", "島崎 勇",   "大久保 大和", "大久保 剛",
											"土方 歳三", "内藤 隼人", "沖田 総司", "山南 敬助",   "永倉 新八",
											"斎藤 一",   "山口 二郎", "藤田 五郎", "原田 左之助", "藤堂 平助",
											"山崎 烝",  "才谷 梅太郎","坂本 竜馬", "坂本 龍馬",   "芹沢 鴨",
											"井上 源三郎","島田 魁",  "武田 観柳斎","大石 鍬次郎","伊東甲 子太郎",
											"伊東 大蔵","鈴木 大蔵", "篠原 泰之進","服部 武雄",   "松本 良順",
											"石川 誠之助","中岡 慎太郎","榎本 武揚","松平 容保",   "勝 海舟",
											"桂 小五郎", "木戸 孝允", "木戸 貫治", "木戸 準一郎", "照姫 名",
											"姓 照姫", "佐藤 のぶ", "土方 のぶ",
											"佐藤 彦五郎","中村 半次郎","桐野 利秋", "古高 俊太郎","吉田 稔麿",
											"阿部 十郎",   "金子 佐内",  "有馬 藤太",   "大鳥 圭介",   "来島 又兵衛",
											"大久保 一蔵", "大久保 利通","滝川 具挙",  "宮部 鼎蔵",   "孝明 天皇",
											"福原 越後",   "荒井 郁之助","山崎 蒸",    "山崎 すすむ", "山崎 ススム" };
			string[]		seriesname     = {
											"KON_0240_0045","KON_0241_0046","KON_0241_0046","KON_0241_0046","KON_0241_0046",
											"HIJ_0234_0047","HIJ_0235_0048","OKI_0214_0049","KEI_0187_0050","NAG_0214_0051",
											"SAI_0140_0052","SAI_0141_0053","SAI_0141_0053","HAR_0255_0054","TOD_0154_0055",
											"YAM_0193_0056","RYO_0135_0057","RYO_0135_0057","RYO_0135_0057","SER_0065_0058",
											"INO_0135_0059","SHI_0152_0060","TAK_0100_0061","OIS_0099_0062","ITO_0067_0063",
											"ITO_0067_0063","ITO_0067_0063","TAI_0069_0064","HAT_0059_0065","JUN_0017_0066",
											"ISH_0000_0067","ISH_0000_0067","ENO_0000_0068","MAT_0000_0069","KAI_0000_0070",
											"KOG_0000_0071","KOG_0000_0071","KOG_0000_0071","KOG_0000_0071","TER_0000_0072",
											"TER_0000_0072","NOB_0005_0073","NOB_0005_0073","HIK_0005_0074","NAK_0022_0075",
											"NAK_0023_0076","FUR_0000_0077","YOS_0000_0078","ABE_0000_0079","KAN_0000_0080",
											"ARI_0000_0081","OOT_0000_0082","KIJ_0000_0083","OOK_0000_0084","OOK_0000_0084",
											"TOM_0000_0085","MIY_0000_0086","EMP_0000_0087","FUK_0000_0088","ARA_0000_0089",
											"YAM_0193_0056","YAM_0193_0056","YAM_0193_0056"
		};
			// iflname comes from the first-name field and ifrname from the last-name field.
			string		iflname=infos[(int)InputType.FName].inputField.text;
			string		ifrname=infos[(int)InputType.LName].inputField.text;
			var lang = SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.LanguageMode;
			// Names are only checked in the default language (Japanese).
			if (lang != Language.Mode.Jp) return false;
			for (i=0; i<max; i++) {
				string[]		matchName = matchname[i].Split(' ');
				// Entries 39 and 40 match on one field alone: 39 on the last-name field and 40 on
				// the first-name field, so any text in the other field is accepted.
				if ( i == 39) {
					if (matchName[0] == ifrname) {
						check = 1;
					}
				}
				else if ( i == 40) {
					if (matchName[1] == iflname) {
						check = 1;
					}
				}
				else {
					if (matchName[0] == ifrname && matchName[1] == iflname) {
						check = 1;
					}
				}
				// The first matching entry wins, and because several entries share a voice key,
				// different spellings play the same voice.
				if (check == 1) {
					SoundUtil.VoiPlay(seriesname[i]);
					return true;
				}
			}
			return false;
		}
	}
}
