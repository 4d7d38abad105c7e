/*
 * Manages the title screen for this game. On wake it hides the fiction image, it plays a random
 * title call on the press-start screen, and it runs the transitions between the main menu and the
 * extra menu. When the player leaves with Proceed chosen, the fade-out shows the fiction image.
 * ModeExt then sets up the starting chapter and the first adventure script and switches nextMode
 * to Adv2 before the base class handles it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using Qualalin.Game;
using Qualalin.Util;
using Qualalin.Lib;
using static Qualalin.Lib.Joycon;
using Qualalin.Adv;

namespace Qualalin.Title
{
    public class TitleMgr : TitleMgrBase
    {
        [SerializeField]
        [Header("Renka1")]
        private Language steamLanguage;

        [SerializeField]
        [Header("Fiction")]
        private Qualalin.Common.FictionImage fictionImage;


        /// <summary>
        /// 継承先でのByAwake処理
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Fiction演出を無効化
            fictionImage.gameObject.SetActive(false);

            // The base language field is replaced with the one assigned in the inspector here.
            language = steamLanguage;
        }

        /// <summary>
        /// タイトルコールを再生し、プレススタート処理を行う
        /// </summary>
        protected override IEnumerator ModePressStart()
        {
            // titleCallPly is cleared after the first pass, so a later press-start pass plays no
            // call unless the flag is set again.
            if ( titleCallPly )
            {
                VoicePlay( VoiceType.Title );
            }
            titleCallPly = false;

            yield return base.ModePressStart();
        }

        /// <summary>
        /// キーパット選択から各モードへの切り替え
        /// </summary>
        protected override IEnumerator ModeMenuFin()
        {
            runmode = "mfin";
            titleMenu.gameObject.SetActive(true);
            titleExMenu.gameObject.SetActive(false);
            VoicePlay( VoiceType.GameStart );
            titleMenu.FinInit();
            yield return titleMenu.FinAnim();
            yield return ModeRun();
        }

        /// <summary>
        /// キーパット選択(おまけ)への切り替え
        /// </summary>
        protected override IEnumerator ModeExMenuFin()
        {
            runmode = "ex_menu_fin";
            titleMenu.gameObject.SetActive(false);
            titleExMenu.gameObject.SetActive(true);
            titleExMenu.FinInit();
            yield return titleExMenu.FinAnim();
            yield return ModeExMenuRun();
        }

        /// <summary>
        /// キーパット選択(おまけ)から各モードへの切り替え
        /// </summary>
        protected override IEnumerator ModeExMenuFot()
        {
            runmode = "ex_menu_fot";
            titleMenu.gameObject.SetActive(true);
            titleExMenu.gameObject.SetActive(false);
            // Initializing the extra menu again with its own current entry name keeps its
            // selection but resets its nextMode to Max, so its last choice is not acted on a
            // second time.
            titleExMenu.Init( ((TitleMenu.ExMenuMode)titleExMenu.menuMode).ToString() );
            titleMenu.FinInit();
            yield return titleMenu.FinAnim();
            yield return ModeRun();
        }

        /// <summary>
        /// タイトル画面前フェードモード
        /// </summary>
        protected override IEnumerator ModeFot()
        {
            runmode = "fot";
            yield return Fade.Instance.CoBlackOut( 0.5f );
            // Music stops only when a BGM name is recorded, and only after the screen is already
            // black.
            if (bgmName != "") SoundUtil.Bgm.Stop( false );

            if ( nextMode == Process.Mode.Proceed )
            {
                fictionImage.gameObject.SetActive(true);
                yield return fictionImage.CoRun();
                fictionImage.gameObject.SetActive(false);
            }
            
            ModeExt();
        }

        /// <summary>
        /// タイトル画面モード派生処理のデフォルト
        /// </summary>
        protected override void ModeExt()
        {
            // nextMode becomes Adv2 before base.ModeExt runs, so the base class sees the adventure
            // mode rather than Proceed; chapter, year and month all come from proceedChap's START
            // entry.
            if ( nextMode == Process.Mode.Proceed )
            {
                var sChap = PrjAssign.Chaprun.START;
                QualalinGame.Instance.gbal.note.chapter = QualalinGame.Instance.appGameData.proceedChap.GetChapter( sChap );
                QualalinGame.Instance.gbal.note.year = QualalinGame.Instance.appGameData.proceedChap.GetYear( sChap );
                QualalinGame.Instance.gbal.note.month = QualalinGame.Instance.appGameData.proceedChap.GetMonth( sChap );
                QualalinGame.Instance.gbal.note.eventcid = PrjAssign.idCHR.NON;
                QualalinGame.Instance.gbal.adv2.AdvSetting( "ENTRY_00", "", Process.Mode.Proceed, false );
                nextMode = Process.Mode.Adv2;
            }

            base.ModeExt();
        }

        protected override Process.Mode GetReturnMode()
        {
            // Returning from the Dictionary mode goes back there directly instead of to the mode
            // the base class would choose.
            if ( Process.lastMode == Process.Mode.Dictionary )
            {
                return Process.lastMode;
            }
            return base.GetReturnMode();
        }

        /// <summary>
        /// フラグ判定
        /// </summary>
        private bool GetSysFlag( string sSf )
        {
            // Returns false both when sSf does not parse under "SF" through UsrDef.EnumTryParse
            // and when the parsed flag is off.
            int iSf = 0;
            if ( UsrDef.EnumTryParse( "SF", sSf, out iSf ) == true )
            {
                if ( QualalinGame.Instance.penv.sysflag.Get( iSf ) == true )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 再生用音声データの参照
        /// </summary>
        protected override void VoicePlay( VoiceType eVoiceType )
        {
            string[] szTitleVoiceBank = new string[]
            {
                "KON_0236_1_0001",
                "HIJ_0232_1_0002",
                "OKI_0212_1_0003",
                "KEI_0185_1_0004",
                "NAG_0212_1_0005",
                "SAI_0138_1_0006",
                "HAR_0253_1_0007",
                "TOD_0152_1_0008",
                "YAM_0191_1_0009",
                "RYO_0133_1_0010",
            };
            // Only VoiceType.Title is handled here; GameStart and any other type play nothing in
            // this override.
            switch ( eVoiceType )
            {
                case VoiceType.Title:
                    {
                        // When titleCallIdx is within 0 to 9, the candidates exclude it, so the
                        // same call never plays twice in a row. For example, with titleCallIdx 3
                        // the candidates are 0 to 2 and 4 to 9, and Random.Range(0, 9) picks one
                        // of those nine. The character id is the index plus one, so index 0 plays
                        // under idCHR value 1.
                        List<int> valueL = new List<int>();
                        for ( int cnt = 0; cnt < 10; ++cnt )
                        {
                            if ( cnt != titleCallIdx )
                            {
                                valueL.Add( cnt );
                            }
                        }
                        titleCallIdx = valueL[ UnityEngine.Random.Range( 0, valueL.Count ) ];
                        SoundUtil.SysVoiPlay( ((PrjAssign.idCHR)(titleCallIdx+1)).ToString(), szTitleVoiceBank[titleCallIdx] );
                    }
                    break;
            }
        }

    }

}
