/*
 * Test screen for talk scenes. Each item is a chapter-run name, and while an item is selected a
 * settings panel shows the chosen pairing character and theme condition. Selecting or redrawing an
 * item calls SetTalkInfo. It writes chapter, year, month and pairing into the save note, resets
 * and sets script flags for the theme condition, and runs the talk table check. It then fills the
 * text panels with table characters, background details and talkable characters. Pad up and pad
 * left cycle the pairing and theme indices and redraw; confirming fades out and transits to the
 * talk mode.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using static Qualalin.Game.Process;
using static Qualalin.Game.PrjAssign;
using Qualalin.Lib;

namespace Qualalin.Test {
	public class TestCategoryTalk : TestCategoryBase {
        [SerializeField]
        private GameObject settingsObj;
        [SerializeField]
        private Text couplingText;
        /// <summary>
        /// Index into couplingCidStr. InputPadUp advances it and wraps it back to 0.
        /// </summary>
        [SerializeField]
        private int couplingIndx = 0;
        [SerializeField]
        private Color themaOnColor, themaOffColor;
        [SerializeField] 
        private Text themaText;
        [SerializeField]
        private Text thema7Text;
        [SerializeField]
        private Text thema8Text;
        /// <summary>
        /// Index into themaStr. InputPadLeft advances it and wraps it back to 0.
        /// </summary>
        [SerializeField]
        private int themaIndx = 0;
        [SerializeField]
        private Text resultText;
        [SerializeField]
        private bool result;
        [SerializeField]
        private Text tblchrText;
        [SerializeField]
        private Text bgText;
        /// <summary>
        /// Item list for this screen. Each entry is parsed as a Chaprun name, and the number after
        /// the first underscore becomes the chapter, so "CHAP_14_05" gives chapter 14.
        /// </summary>
        private readonly string[] chaprunStr = new string[] {
            "CHAP_01_01", "CHAP_01_03", "CHAP_01_05", "CHAP_01_07", "CHAP_02_01", "CHAP_02_03", "CHAP_02_05", "CHAP_02_07", 
            "CHAP_03_01", "CHAP_03_03", "CHAP_03_05", "CHAP_03_07", "CHAP_04_01", "CHAP_04_03", "CHAP_04_05", "CHAP_04_07", 
            "CHAP_05_01", "CHAP_05_03", "CHAP_05_05", "CHAP_05_07", "CHAP_06_01", "CHAP_06_03", "CHAP_06_05", "CHAP_06_07", 
            "CHAP_07_01", "CHAP_07_03", "CHAP_07_05", "CHAP_07_07", "CHAP_08_01", "CHAP_08_03", "CHAP_08_05", "CHAP_08_07", 
            "CHAP_09_01", "CHAP_09_03", "CHAP_09_05", "CHAP_09_07", "CHAP_10_01", "CHAP_10_03", "CHAP_10_05", "CHAP_10_07", 
            "CHAP_11_01", "CHAP_11_03", "CHAP_11_05", "CHAP_11_07", "CHAP_12_01", "CHAP_12_03", "CHAP_12_05", "CHAP_12_07", 
            "CHAP_13_01", "CHAP_13_03", "CHAP_13_05", "CHAP_13_07", "CHAP_14_01", "CHAP_14_03", "CHAP_14_05", "CHAP_14_07", 
            "CHAP_15_01", "CHAP_15_03", "CHAP_15_05", "CHAP_15_07", "CHAP_16_01", "CHAP_16_03", "CHAP_16_05", "CHAP_16_07", 
            "CHAP_17_01", "CHAP_17_03", "CHAP_17_05", "CHAP_17_07", "CHAP_18_01", "CHAP_18_03", "CHAP_18_05", "CHAP_18_07", 
            "CHAP_19_01", "CHAP_19_03", "CHAP_19_05", "CHAP_19_07", "CHAP_20_01", "CHAP_20_03", "CHAP_20_05", "CHAP_20_07"
        };
        /// <summary>
        /// Pairing ids cycled by InputPadUp. SetTalkInfo parses the current one as an idCHR name
        /// and stores it in the save note.
        /// </summary>
        private readonly string[] couplingCidStr = new string[] {
            "NON", "KON", "HIJ", "OKI", "KEI", "NAG", "SAI", "HAR", "TOD", "YAM", "RYO"
        };
        /// <summary>
        /// Theme conditions cycled by InputPadLeft. SetTalkInfo switches on the first character of
        /// the chosen entry, so each entry must begin with its digit.
        /// </summary>
        private readonly string[] themaStr = new string[] {
            "1：無条件で選択可能キャラとして表示", "2：庵か、中村のテーマ３が発生済みの場合のみ選択可能キャラとして表示", "3：咲彦か、相馬のテーマ３が発生済みの場合のみ選択可能キャラとして表示",
            "4：相馬のテーマ３が発生済みの場合のみ選択可能キャラとして表示", "5：咲彦のテーマ３が発生済みの場合のみ選択可能キャラとして表示", "6：辰巳か、陸奥のテーマ３が発生済みの場合のみ選択可能キャラとして表示"
        };
        /// <summary>
        /// Place names indexed by how far the talk background's BG value lies past BG_208_A0, using
        /// the range check near the end of SetTalkInfo.
        /// </summary>
        private readonly string[] szBgStr = new string[] {
            "花柳館", "御陵衛士屯所", "不動堂村　新選組屯所", "薩摩藩邸", "二条城", "伏見奉行所", "江戸鍛冶橋　新選組屯所", "官軍屯営地", "五兵衛新田　新選組屯所",
            "官軍屯営地", "会津", "仙台", "五稜郭", "蝦夷", "陸奥邸", "紀州", "鹿児島"
        };

        /// <summary>
        /// The settings panel starts hidden; DrawItem shows it only while an item is selected.
        /// </summary>
        private void Awake() {
           settingsObj.SetActive(false);
        }

        /// <summary>
        /// Items come from chaprunStr instead of the base list, so GetItemMax must report that same
        /// array's length.
        /// </summary>
        protected override string GetItemName(int iItem) {
            return chaprunStr[iItem];
        }

        protected override int GetItemMax() {
            return chaprunStr.Length;
        }

        protected override IEnumerator CoSelectRun() {
            yield return CoFot();
            Process.Instance.Transit(Mode.Talk);
        }

        /// <summary>
        /// Base input runs first, then two button sequences on pad 0 each toggle one marker text.
        /// Nothing is redrawn here, so a toggle takes effect the next time SetTalkInfo runs.
        /// </summary>
        public override void Input() {
            if(GetInputPossible() == false)     // 移行中は受付ない
                return;
            base.Input();

            // 上で右を押した場合は、主人公の表示/非表示を切り替える
            if(Joycon.Button.GetSequence(0, 64u) == true) {
                thema7Text.gameObject.SetActive(!thema7Text.gameObject.activeSelf);
            }
            // 下で右を押した場合は、劇中での選択を切り替える
            else if(Joycon.Button.GetSequence(0, 128u) == true) {
                thema8Text.gameObject.SetActive(!thema8Text.gameObject.activeSelf);
            }
        }

        public override void InputPadUp() {
            // Advances the pairing, stepping from the last id back to 0, then redraws so
            // SetTalkInfo recomputes with the new pairing.
            if(++couplingIndx >= couplingCidStr.Length)
                couplingIndx = 0;
            DrawItem(true);
        }
        public override void InputPadLeft() {
            // Same wrap-around for the theme: with six entries, index 5 steps back to 0.
            if(++themaIndx >= themaStr.Length)
                themaIndx = 0;
            DrawItem(true);
        }


        /// <summary>
        /// 項目をテキストへ描画
        /// </summary>
        public override void DrawItem(bool bSelected) {
            // The base draw runs first. The save data is rewritten and the panels refreshed only
            // for a selected item.
            base.DrawItem(bSelected);
            settingsObj.SetActive(bSelected);
            if(bSelected == true) {
                themaText.text = themaStr[themaIndx];
                couplingText.text = couplingCidStr[couplingIndx];
                SetTalkInfo(GetItemName(itemIndex));
            }
        }

        /// <summary>
        /// Rebuilds game state for the given chapter run from the panel settings, then queries the
        /// talk table and writes the results into the text panels. Returns true when the check
        /// finds a talk.
        /// </summary>
        private bool SetTalkInfo(string szChaprun) {
            // 設定に使うリンクキャラクター作成
            Chaprun chaprun;
            Enum.TryParse(szChaprun, out chaprun);
            // The chapter is the second underscore-separated field: "CHAP_03_05" splits into CHAP,
            // 03, 05 and gives 3. Names must keep this shape for the split and int.Parse to
            // succeed.
            int chapter = int.Parse(szChaprun.Split('_')[1]);

            // セーブ情報更新
            QualalinGame.Instance.gbal.note.chapter = (Chapter)chapter;           // 章
            QualalinGame.Instance.gbal.note.chaprun = chaprun;                    // 章ラン
            // Year and month are looked up from the proceed-chapter table for this chapter run.
            QualalinGame.Instance.gbal.note.year = QualalinGame.Instance.appGameData.proceedChap.GetYear(chaprun);       // 年度
            QualalinGame.Instance.gbal.note.month = QualalinGame.Instance.appGameData.proceedChap.GetMonth(chaprun);     // 月
            idCHR renka1;
            if(!Enum.TryParse(couplingCidStr[couplingIndx], out renka1))
                renka1 = idCHR.NON; //  解析できない場合はなし
            QualalinGame.Instance.gbal.note.renka1 = renka1;                      // 男主人公乗り換えキャラ
            // 劇中の良い悪い分岐持ち越し
            QualalinGame.Instance.gbal.scripts.Clr(23);
            QualalinGame.Instance.gbal.scripts.Clr(41);
            QualalinGame.Instance.gbal.scripts.Clr(26);
            QualalinGame.Instance.gbal.scripts.Clr(32);
            QualalinGame.Instance.gbal.scripts.Clr(29);
            QualalinGame.Instance.gbal.scripts.Clr(44);
            QualalinGame.Instance.gbal.scripts.Clr(31);
            // Param data is reinitialized before the flags are applied and the talk check reads
            // it.
            QualalinGame.Instance.gbal.param.InitData();
            // _演出の分岐
            // 1 = 無条件, 2 = 「主」or「庵」のTHEMΛ3の会話を見てればTALKシーンへ, 3 = 相馬 or  ・・・, 4 = 相馬, 5 = 咲彦, 6 = 辰巳 or 陸奥
            switch(themaStr[themaIndx].Substring(0, 1)) {
                // The switch keys on the theme text's leading digit. Entry 6 starts with "6" and
                // sets two flags; theme 3 sets its flags only in chapter 14; theme 1 and any other
                // value set none.
                case "2" : 
                    QualalinGame.Instance.gbal.scripts.Set(23);
                    QualalinGame.Instance.gbal.scripts.Set(41);
                    break;
                case "3" :
                    if(QualalinGame.Instance.gbal.note.chapter == Chapter.CHAP_14) {    // 伊東暗殺の章の場合は別途
                        QualalinGame.Instance.gbal.scripts.Set(26);
                        QualalinGame.Instance.gbal.scripts.Set(32);
                        break;
                    }
                    else
                        break;
                case "4" :
                    QualalinGame.Instance.gbal.scripts.Set(32);
                    break;
                case "5" :
                    QualalinGame.Instance.gbal.scripts.Set(26);
                    break;
                case "6" :
                    QualalinGame.Instance.gbal.scripts.Set(29);
                    QualalinGame.Instance.gbal.scripts.Set(44);
                    break;
                case "1" :
                    break;
                default :
                    break;
            }
            // The theme 7 flag is set when the marker text is hidden.
            if(!thema7Text.gameObject.activeSelf)    // テーマ 7 選択
                QualalinGame.Instance.gbal.scripts.Set(31);
            if(thema8Text.gameObject.activeSelf)     // テーマ 8 選択
                QualalinGame.Instance.gbal.param.maincid[9] = idCHR.NON;
            else
                QualalinGame.Instance.gbal.param.maincid[9] = idCHR.NON;

            // 会話条件確認
            bool found = QualalinGame.Instance.appGameData.talkTbl.Check(ref QualalinGame.Instance.gbal.param.talkinfo);
            // The check takes talkinfo by reference, and the panels below read its bgno and cids
            // after the call.
            tblchrText.text = "<b>テーブルキャラ</b>\n──────────\n" + QualalinGame.Instance.appGameData.talkTbl.GetTalkableChara(chaprun);
            bgText.text = "<b>背景</b>\n──────────\n" + QualalinGame.Instance.gbal.param.talkinfo.bgno + "\n\n";
            UsrDef.EnumTryParse("BG", QualalinGame.Instance.gbal.param.talkinfo.bgno, out int bgTmp);
            UsrDef.EnumTryParse("BG", "BG_208_A0", out int bgTmp2);
            // The chapter name uses the parsed chapter number; year and month use the note's enum
            // values as word indices.
            bgText.text += "章　：" + QualalinGame.Instance.languages.chapter.GetWord(chapter) + "\n";
            bgText.text += "年　：" + QualalinGame.Instance.languages.year.GetWord((int)QualalinGame.Instance.gbal.note.year) + "\n";
            bgText.text += "月　：" + QualalinGame.Instance.languages.month.GetWord((int)QualalinGame.Instance.gbal.note.month) + "\n";
            // For example, a background two values past BG_208_A0 shows szBgStr[2]. A background
            // outside that range shows no place name.
            int bgIdx = bgTmp - bgTmp2;
            bgText.text += "場所：" + ((bgIdx >= 0 && bgIdx < szBgStr.Length) ? szBgStr[bgIdx] : "") + "\n";
            if(found) {
                string szTmp = "";
                // Only entries with a non-negative cid are listed, one name per line.
                foreach(AppGameDataTalkTbl.TalkChr chr in QualalinGame.Instance.gbal.param.talkinfo.cids)
                    if((int)chr.cid > -1)
                        szTmp += QualalinGame.Instance.languages.chrName.GetWord((int)chr.cid) + "\n";
                resultText.text = "<b>会話可能キャラ</b>\n──────────\n" + szTmp;
                return true;
            }
            else {
                // With no talk found, the panel shows "なし" in place of a name list.
                resultText.text = "<b>会話可能キャラ</b>\n──────────\nなし";
                return false;
            }
        }
    }
}
