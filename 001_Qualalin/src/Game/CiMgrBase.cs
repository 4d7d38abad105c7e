/*
 * Plays a sequence of startup logo steps, one after another, before the manager finishes its mode.
 * ModeIni resets the step counter and prepares the first step with SetData. ModeRun then loops: it
 * shows the prepared step if logoEnable is set, advances logoDispCnt, and prepares the next step.
 * SetData and ClrData decide logoEnable, logoImg and the movie screen, and ModeRun reads that
 * shared state. The loop ends after the last entry, clears the display, and hands control to
 * ModeFot.
 */
using Qualalin.Lib;
using Qualalin.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Qualalin.Game
{
    public class CiMgrBase : ManagerBase
    {
        [HeaderAttribute("BaseMgr")]
        [SerializeField]
        protected List<CiData> logoDataLists;
        [SerializeField]
        protected int logoDispCnt;
        [SerializeField]
        protected Image logoImg;
        [SerializeField]
        protected GameObject movieScreenImageObj;
        /// <summary>
        /// Set by SetData for each step. When it is false, ModeRun skips that step and moves on to
        /// the next one.
        /// </summary>
        [SerializeField]
        protected bool logoEnable;

        /// <summary>
        /// Hides both the image and the movie screen and clears logoEnable. It is used for None
        /// steps and once the list has run out.
        /// </summary>
        void ClrData()
        {
            //何も指定
            logoImg.sprite = null;
            logoImg.gameObject.SetActive(false);
            movieScreenImageObj.SetActive(false);
            logoEnable = false;
        }

        /// <summary>
        /// Prepares the display for the current step without playing it. A step whose sprite or
        /// movie name is missing for the current language is turned off instead of failing later.
        /// </summary>
        void SetData()
        {
            switch( logoDataLists[logoDispCnt].type )
            {
                case CiData.Type.None:
                    ClrData();
                    break;
                case CiData.Type.Image:
                case CiData.Type.WarningImage:
                    logoImg.sprite = logoDataLists[logoDispCnt].sprites[(int)(QualalinGame.Instance.penv.options.LanguageMode)];
                    logoImg.gameObject.SetActive(true);
                    movieScreenImageObj.SetActive(false);
                    // A null sprite leaves a black panel and disables the step, so ModeRun skips
                    // its fade and wait.
                    if (logoImg.sprite == null)
                    {
                        logoImg.color = Color.black;
                        logoEnable = false;
                    }
                    else
                    {
                        logoImg.color = Color.white;
                        logoEnable = true;
                    }
                    break;
                case CiData.Type.Movie:
                    logoImg.sprite = null;
                    // The panel behind the movie starts in the movieIn colour. ModeRun may switch
                    // it to movieOt later.
                    logoImg.color=(logoDataLists[logoDispCnt].movieIn==CiData.BgType.Black)?Color.black:Color.white;
                    logoImg.gameObject.SetActive(true);
                    movieScreenImageObj.SetActive(true);
                    // An empty or null movie name for the current language disables the step.
                    logoEnable=(string.IsNullOrEmpty(logoDataLists[logoDispCnt].movies[(int)(QualalinGame.Instance.penv.options.LanguageMode)])?false:true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the game-wide flag before base.Awake runs, so it is already set when the base
        /// initialisation happens.
        /// </summary>
        protected override void Awake()
        {
            QualalinGame.Instance.ciMgrCalled = true;
            base.Awake();
        }

        protected override IEnumerator ModeIni()
        {
            // Starts at the first step. The first SetData must run here, because ModeRun only
            // calls SetData after it advances the counter.
            logoDispCnt = 0;
            SetData();

            return base.ModeIni();
        }

        protected override IEnumerator ModeRun()
        {
            bool exitflag = false;
            bool nextflag = false;
            bool playing = false;
            float temp;
            float waittime = 0;
            runmode = "run";

            while (!exitflag)
            {
                if( logoEnable )
                {
                    switch (logoDataLists[logoDispCnt].type)
                    {
                        case CiData.Type.None:
                            ClrData();
                            exitflag = true;
                            break;
                        case CiData.Type.Image:
                            // Image: fades in over 0.25 s, then waits until either the given
                            // button trigger or a left click, or until 2 s have passed, then fades
                            // out over 0.25 s.
                            yield return Fade.Instance.CoBlackIn(0.25f);
                            nextflag = false;
                            waittime = 0f;
                            while (nextflag == false)
                            {
                                if (Joycon.Button.GetTrigger(0, 1025u) || Joycon.Mouse.IsLeftClick()) { nextflag = true; }
                                waittime = (temp = waittime + Time.deltaTime);
                                if (temp >= 2.0f) { nextflag = true; }
                                yield return null;
                            }
                            yield return Fade.Instance.CoBlackOut(0.25f);
                            break;
                        // Warning image: fades in over 0.5 s, then stays up a fixed 3 s with no
                        // way to skip, then fades out over 0.5 s.
                        case CiData.Type.WarningImage:
                            yield return Fade.Instance.CoBlackIn(0.5f);
                            nextflag = false;
                            waittime = 0f;
                            while (nextflag == false)
                            {
                                waittime = (temp = waittime + Time.deltaTime);
                                if (temp >= 3.0f) { nextflag = true; }
                                yield return null;
                            }
                            yield return Fade.Instance.CoBlackOut(0.5f);
                            break;
                        case CiData.Type.Movie:
                            // The fade overlay is removed so the movie is visible. The completion
                            // callback clears playing, which ends the wait loop below.
                            yield return Fade.Instance.CoBlackOff();
                            playing = true;
                            QualalinLib.Instance.mwsfd.Play(logoDataLists[logoDispCnt].movies[(int)(QualalinGame.Instance.penv.options.LanguageMode)], 3,
                                () => { playing = false; }
                                , movieScreenImageObj);

                            float playtime = 0;
                            CiData.BgType bgtype = logoDataLists[logoDispCnt].movieIn;
                            while (playing)
                            {
                                playtime = (temp = playtime + Time.deltaTime);
                                // 0.5 s into playback, the background changes once to the movieOt
                                // colour. For example, with movieIn Black and movieOt White, the
                                // panel starts black and turns white after half a second.
                                if (temp >= 0.5f && bgtype != logoDataLists[logoDispCnt].movieOt)
                                {
                                    logoImg.color = (logoDataLists[logoDispCnt].movieOt == CiData.BgType.Black) ? Color.black : Color.white;
                                    bgtype = logoDataLists[logoDispCnt].movieOt;
                                }
                                yield return null;
                            }
                            // A movie that ends on a white background fades to black over 0.25 s.
                            // One that ends on black snaps the overlay straight to black.
                            if (bgtype == CiData.BgType.White)
                            {
                                yield return Fade.Instance.CoBlackOut(0.25f);
                            }
                            else
                            {
                                yield return Fade.Instance.CoBlackOn();
                            }
                            break;
                        default:
                            break;
                    }
                }
                logoDispCnt++;

                // After the last entry, the display is cleared and the loop exits. Otherwise the
                // next step is prepared, and its logoEnable is checked on the next pass.
                if (logoDispCnt >= logoDataLists.Count)
                {
                    ClrData();
                    exitflag = true;
                }
                else
                {
                    SetData();
                }
            }
            yield return ModeFot();
        }
    }
}
