/*
 * Runs small scripts through the scenario engine and checks what visual commands leave on the Lucy
 * layers, tweens, camera and screen effects, movie, captions, bundle animations and digest. The
 * constructor builds a VisualRig world and registers camera resources. Start appends a "done"
 * message, a wait and an end line to the given lines, writes them as SC_V01 and plays it; Play
 * also waits for "done". Tests needing a mid-script state insert their own "half" message and
 * wait, then press Return every 15 frames, at most 20 times, until "done" shows.
 */
using Qualalin.Game;
using Qualalin.Tests.Adv2;
using Qualalin.Util;
using UnityEngine;
using Xunit;

namespace Qualalin.Tests.Adv2Visual
{
    /// <summary>Visual commands of the test's own scripts, run by the scenario engine, reaching the Lucy layers,
    /// the tweens and the camera effects with the values the script gives.</summary>
    public class ScenarioVisualTests : HostTest
    {
        readonly ScenarioWorld w;
        readonly Lucy lucy;

        public ScenarioVisualTests()
        {
            w = VisualRig.Build();
            lucy = w.Game.lucy;
            // Camera resources must exist for the rig's CameraPlay before any XCAMERAPLAY command
            // runs.
            VisualRig.CameraResources(w.CameraPlay);
        }

        void Play(params (string, string[])[] lines)
        {
            Start(lines);
            // The message carries the current text and the log, so a timeout shows where the
            // script stopped.
            Assert.True(UnityHost.RunUntil(() => w.MessText == "done", 900), "text: " + w.MessText + "\n" + w.Log);
        }

        void Start(params (string, string[])[] lines)
        {
            // Three extra slots hold the closing lines; two given lines give an array of 5, with
            // "done" at index 2.
            var all = new (string, string[])[lines.Length + 3];
            lines.CopyTo(all, 0);
            all[lines.Length] = ("XMESS", new[] { "done" });
            all[lines.Length + 1] = ("XWAI", new string[0]);
            all[lines.Length + 2] = ("XEOS", new string[0]);
            ScenarioWorld.WriteScripts(("SC_V01", VisualRig.Script(all)));
            // The SC row has to be registered so Play can find the script by name.
            w.Rows("SC", "SC_V01").Play("SC_V01");
        }

        [Fact]
        public void ScriptDrawsLayersTintsTweensAndPlaysACameraEffect()
        {
            // Draws a back and a bust with a 0.1 fade, closes the bust's animation, tints the back
            // sepia, tweens the bust to OUT_RX,40, then starts a blur camera effect and waits for
            // each step.
            Play(("XLCYDRAW", new[] { "XLCYLOAD,Lucy.Type.BACK,BG_001", "XLCYLOAD,Lucy.Type.BUST,BU_KON_DEF_00NML", "XLCYFADE,,0.1" }),
                 ("XPATI", new[] { "Lucy.Type.BUST", "Anim.Stat.CLOSED" }),
                 ("XBOBL", new[] { "Lucy.Type.BACK", "Sepia" }),
                 ("XTWEEN", new[] { "XTWEEN_INIT,0", "XTWEEN_APOS,TweenSeq.Append,Lucy.Type.BUST,OUT_RX,40,0.1,0", "XTWEEN_PLAY,0" }),
                 ("XTWEEN_WAIT", new[] { "0" }),
                 ("XCAMERAPLAY_BEG", new[] { "Type.Blur_ON", "0.1" }),
                 ("XCAMERAPLAY_WAI", new[] { "Type.Blur_ON" }));

            Assert.Equal("BG_001", lucy.GetFileName(Lucy.Type.BACK));
            // The layer holds BU_001 while scriptCmd keeps the name the script gave, checked next.
            Assert.Equal("BU_001", lucy.GetFileName(Lucy.Type.BUST));
            Assert.Equal("BU_KON_DEF_00NML", w.Game.gbal.adv2.scriptCmd.GetLcyCmdSame(Lucy.Type.BUST));
            Assert.Equal(PatiPaku.Anim.Stat.CLOSED, lucy.PatiStat(Lucy.Type.BUST));
            var back = lucy.transform.Find("BACK/img").GetComponent<PatiPaku>();
            Assert.Equal(RgbColor.Type.Sepia, back.RgbColorType);
            // The tint shader's _ColorDeg reads 1 once XBOBL has run.
            Assert.Equal(1f, back.rawimg.material.GetFloat("_ColorDeg"));
            // OUT_RX comes out as x 1920 here, with the given 40 as y.
            Assert.Equal(new Vector2(1920f, 40f), lucy.GetInfoAnchorPos(Lucy.Type.BUST));

            // Effects are looked up by the identifier scriptCmd gives the begin command; 0 would
            // mean no record was made.
            uint id = w.Game.gbal.adv2.scriptCmd.GetIdentifier("XCAMERAPLAY_BEG", "Type.Blur_ON");
            Assert.NotEqual(0u, id);
            Assert.True(w.CameraPlay.GetState(id, out int state));
            Assert.Equal((int)CameraPlaySystem.State.Idle, state);
            // The state is Idle after the wait, yet the blur component stays on the main camera.
            Assert.True(Camera.main.GetComponent<CameraPlay_BlurCmd>() != null);
            // An empty log means the engine wrote nothing while running every command.
            Assert.Equal("", w.Log.ToString());
        }

        [Fact]
        public void Mg1LookIsRecordedAndAnEgpFadeClearsThePersonsAndTheRecordsFromBustToMg1()
        {
            // The first draw loads BACK, BUST and MG_1 with no fade; the second is flagged EGP and
            // loads only a new back.
            Start(("XLCYDRAW", new[] { "XLCYLOAD,Lucy.Type.BACK,BG_001", "XLCYLOAD,Lucy.Type.BUST,BU_KON_DEF_00NML", "XLCYLOAD,Lucy.Type.MG_1,MG_A", "XLCYFADE,,0" }),
                  ("XMESS", new[] { "half" }), ("XWAI", new string[0]),
                  ("XLCYDRAW", new[] { "XLCYFLAG,TransitionType.EGP", "XLCYLOAD,Lucy.Type.BACK,BG_002", "XLCYFADE,,0.1" }));
            Assert.True(UnityHost.RunUntil(() => w.MessText == "half", 900), w.Log.ToString());
            Assert.Equal("MG_A", lucy.GetFileName(Lucy.Type.MG_1));
            // At the half point MG_1 is both shown in the layer and recorded by scriptCmd.
            Assert.Equal("MG_A", w.Game.gbal.adv2.scriptCmd.GetLcyCmdSame(Lucy.Type.MG_1));

            for (int i = 0; i < 20 && w.MessText != "done"; i++)
            {
                Input.HostPressKey(KeyCode.Return);
                UnityHost.RunFrames(15);
            }
            Assert.Equal("BG_002", lucy.GetFileName(Lucy.Type.BACK));
            // After the EGP fade the bust is empty in the layer and in the record, MG_1's record
            // is cleared too, and only the new back stays recorded.
            Assert.Equal("", lucy.GetFileName(Lucy.Type.BUST));
            Assert.Equal("", w.Game.gbal.adv2.scriptCmd.GetLcyCmdSame(Lucy.Type.BUST));
            Assert.Equal("", w.Game.gbal.adv2.scriptCmd.GetLcyCmdSame(Lucy.Type.MG_1));
            Assert.Equal("BG_002", w.Game.gbal.adv2.scriptCmd.GetLcyCmdSame(Lucy.Type.BACK));
            Assert.Equal("", w.Log.ToString());
        }

        [Fact]
        public void EmoteFaceMaskTintAndScrollCommandsReachTheLayers()
        {
            var none = new string[0];
            // Before "half" the script sets an emote, turns the bust's face mask on, switches to
            // mono brightness, then scrolls left for 0.1 and ends the scroll. After "half" it
            // fades the mask out over 0.1 and ends the brightness.
            Start(("XLCYDRAW", new[] { "XLCYLOAD,Lucy.Type.BACK,BG_001", "XLCYLOAD,Lucy.Type.BUST,BU_KON_DEF_00NML", "XLCYFADE,,0" }),
                  ("XEMOTE_SET", new[] { "Lucy.Type.BUST", "_01SMI" }),
                  ("XEMOTE_RUN", none),
                  ("XEMOTE_WAI", none),
                  ("XSPEFFECT", new[] { "SpEffectType.FACEMASK_ON", "Lucy.Type.BUST", "Operand.C_TRUE" }),
                  ("XBOB", new[] { "AdvBright.Mono" }),
                  ("XSOB", new[] { "ScrollDir.Left", "0.1" }),
                  ("XSOE", none),
                  ("XMESS", new[] { "half" }), ("XWAI", none),
                  ("XSPEFFECT", new[] { "SpEffectType.FACEMASK_FOT", "Lucy.Type.BUST", "0.1" }),
                  ("XBOE", none));
            Assert.True(UnityHost.RunUntil(() => w.MessText == "half", 900), w.Log.ToString());
            var bust = lucy.transform.Find("BUST/img").GetComponent<PatiPaku>();
            var back = lucy.transform.Find("BACK/img").GetComponent<PatiPaku>();
            // The emote swapped the bust's file to BU_002.
            Assert.Equal("BU_002", lucy.GetFileName(Lucy.Type.BUST));
            Assert.True(bust.FaceMaskFlg);
            Assert.Equal(1f, bust.rawimg.material.GetFloat("_FaceMaskDeg"));
            // Mono reaches both the bust and the back at full degree.
            foreach (var pp in new[] { bust, back })
            {
                Assert.Equal(RgbColor.Type.Mono, pp.RgbColorType);
                Assert.Equal(1f, pp.RgbColorDeg);
            }
            // lucy.Save runs before the stored scroll ratio is read from gbal.lucy; x reads 0 once
            // XSOE has ended the scroll.
            lucy.Save();
            var ratio = new LucyInfo.ScrollRatio();
            w.Game.gbal.lucy.GetScrollRatio(ref ratio);
            Assert.Equal(0f, ratio.x);

            for (int i = 0; i < 20 && w.MessText != "done"; i++)
            {
                Input.HostPressKey(KeyCode.Return);
                UnityHost.RunFrames(15);
            }
            Assert.True(w.MessText == "done", w.MessText + w.Log);
            // After the FOT fade the mask flag and degree are off and 0, and XBOE has set the
            // back's tint to None.
            Assert.False(bust.FaceMaskFlg);
            Assert.Equal(0f, bust.rawimg.material.GetFloat("_FaceMaskDeg"));
            Assert.Equal(RgbColor.Type.None, back.RgbColorType);
        }

        [Fact]
        public void CameraTurnOffWaitsForTheExitAndScreenEffectsComeAndGo()
        {
            // VisualRig.Effects supplies the screen-effect object, whose Panel CanvasGroup shows
            // the FUCHI effect.
            var fuchi = VisualRig.Effects(w);
            var panel = fuchi.transform.Find("Panel").GetComponent<CanvasGroup>();
            var none = new string[0];
            Start(("XCAMERAPLAY_BEG", new[] { "Type.Blur_ON", "0.1" }),
                  ("XCAMERAPLAY_WAI", new[] { "Type.Blur_ON" }),
                  ("XEOB", new[] { "EffectType.FUCHI", "255", "0", "0", "0.2", "128" }),
                  ("XMESS", new[] { "half" }), ("XWAI", none),
                  ("XCAMERAPLAY_BEG", new[] { "Type.Blur_OFF", "0.1" }),
                  ("XCAMERAPLAY_WAI", new[] { "Type.Blur_OFF" }),
                  ("XEOE", new[] { "EffectType.FUCHI", "0.1" }));
            Assert.True(UnityHost.RunUntil(() => w.MessText == "half", 900), w.Log.ToString());
            var cmd = w.Game.gbal.adv2.scriptCmd;
            uint id = cmd.GetIdentifier("XCAMERAPLAY_BEG", "Type.Blur_ON");
            Assert.True(w.CameraPlay.GetState(id, out int state));
            Assert.Equal((int)CameraPlaySystem.State.Idle, state);
            Assert.True(panel.gameObject.activeSelf);
            // The last XEOB value, 128, on a 0 to 255 scale becomes alpha 128/255, about 0.502.
            Assert.Equal(128f / 255f, panel.alpha, 1e-6);
            // EffLst lists running effects in the order they began: the blur, then the screen
            // effect.
            Assert.Equal(new[] { "XCAMERAPLAY_BEG", "XEOB" }, cmd.EffLst.ConvertAll(e => e.function));

            for (int i = 0; i < 20 && w.MessText != "done"; i++)
            {
                Input.HostPressKey(KeyCode.Return);
                UnityHost.RunFrames(15);
            }
            Assert.True(w.MessText == "done", w.MessText + w.Log);
            // After Blur_OFF and its wait, the blur component is gone and the Blur_ON identifier
            // has no state left.
            Assert.True(Camera.main.GetComponent<CameraPlay_BlurCmd>() == null);
            Assert.False(w.CameraPlay.GetState(id, out _));
            // XEOE empties EffLst and hides the panel at alpha 0.
            Assert.Empty(cmd.EffLst);
            Assert.False(panel.gameObject.activeSelf);
            Assert.Equal(0f, panel.alpha);
        }

        [Fact]
        public void MovieWaitsForItsEndAndFadesTakeTheScriptTimes()
        {
            w.Rows("MOV", "MOV_OP");
            // Writes a 16-byte file where the movie command looks for op.usm.
            string movie = System.IO.Path.Combine(Application.streamingAssetsPath, "PC", "op.usm");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(movie));
            System.IO.File.WriteAllBytes(movie, new byte[16]);
            var screen = ScenarioWorld.Node("MovieScreen", w.Engine.gameObject, typeof(CriManaMovieControllerForUI));
            // The screen starts inactive and is set on the manager, so its active flag marks
            // playback.
            screen.SetActive(false);
            ScenarioWorld.Set(w.Mgr, "movieScreenImageObj", screen);

            // XSTR plays MOV_OP with 1, and the screen stays active about 1 second (0.95 to 1.1);
            // the fades then take 0.25 and 0.5.
            Start(("XSTR", new[] { "MOV_OP", "1" }),
                  ("XFADE", new[] { "XFIN,0.25" }),
                  ("XFADE", new[] { "XFOT,0.5" }));
            Assert.True(UnityHost.RunUntil(() => screen.activeSelf, 120), w.Log.ToString());
            float begin = Time.time;
            Assert.True(UnityHost.RunUntil(() => !screen.activeSelf, 120));
            Assert.InRange(Time.time - begin, 0.95f, 1.1f);
            // Streams slot 0 is set once the movie has played.
            Assert.True(w.Game.penv.streams.Get(0));
            float fadeFrom = Time.time;
            // fadeAlpha is read through reflection. It reaches 0 about 0.25 after the movie ends,
            // and "done" shows once the 0.5 fade has run too, about 0.75 from the same start.
            Assert.True(UnityHost.RunUntil(() => (float)ScenarioWorld.Get(Fade.Instance, "fadeAlpha") == 0f, 60));
            Assert.InRange(Time.time - fadeFrom, 0.24f, 0.35f);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "done", 120), w.Log.ToString());
            Assert.InRange(Time.time - fadeFrom, 0.74f, 0.95f);
            Assert.Equal(0f, (float)ScenarioWorld.Get(Fade.Instance, "fadeAlpha"));
        }

        [Fact]
        public void CaptionCommandsShowTheirTextsWithTheNamesAndDates()
        {
            // Language rows for the keys, which the captions and calendar texts are built from.
            VisualRig.Languages(w, 20, "chapter", "year", "month");
            VisualRig.Caption<Qualalin.Adv2.Adv2UiXPlace>(w, "XPlace");
            VisualRig.Caption<Qualalin.Adv2.Adv2UiXCmnt>(w, "XCmnt");
            var cera = VisualRig.Caption<Qualalin.Adv2.Adv2UiXCera>(w, "XCera");
            var all = ScenarioWorld.Node("All", cera.gameObject, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
            var calendar = cera.gameObject.AddComponent<Qualalin.Renka.Cera>();
            // One Text node stands for all four calendar fields, so the test reads whatever was
            // written to it last.
            foreach (var f in new[] { "chapText", "yearText", "monthText", "allText" }) ScenarioWorld.Set(calendar, f, all);
            ScenarioWorld.Set(cera, "cera", calendar);
            w.Game.gbal.note.lname = "Ito";
            w.Game.gbal.note.fname = "Ken";
            w.Game.gbal.note.chapter = PrjAssign.Chapter.CHAP_03;

            // XLNAME and XFNAME in a text are replaced by the note's last and first name, so
            // "XLNAME house" becomes "Ito house".
            Start(("XPLACE", new[] { "XLNAME house" }),
                  ("XCERA", new[] { "YEAR_GEN1", "MONTH_FUMI" }),
                  ("XCMNT", new[] { "XFNAME came" }));
            // Waits for the comment caption, the last command, to become active, then 20 more
            // frames for the captions to settle.
            Assert.True(UnityHost.RunUntil(() => w.Mgr != null && w.Mgr.GetOnObjClass<Qualalin.Adv2.Adv2UiXCmnt>("XCmnt") != null
                && w.Mgr.GetOnObjClass<Qualalin.Adv2.Adv2UiXCmnt>("XCmnt").gameObject.activeSelf, 300), w.Log.ToString());
            UnityHost.RunFrames(20);
            var livePlace = w.Mgr.GetOnObjClass<Qualalin.Adv2.Adv2UiXPlace>("XPlace");
            var liveCmnt = w.Mgr.GetOnObjClass<Qualalin.Adv2.Adv2UiXCmnt>("XCmnt");
            var liveCera = w.Mgr.GetOnObjClass<Qualalin.Adv2.Adv2UiXCera>("XCera");
            Assert.Equal("Ito house", livePlace.GetComponentInChildren<UnityEngine.UI.Text>().text);
            Assert.Equal(1f, livePlace.GetComponent<CanvasGroup>().alpha);
            // After those frames the place caption sits at x -400.
            Assert.Equal(-400f, ((RectTransform)livePlace.transform).anchoredPosition.x);
            Assert.Equal("Ken came", liveCmnt.GetComponentInChildren<UnityEngine.UI.Text>().text);
            Assert.Equal(1f, liveCmnt.GetComponent<CanvasGroup>().alpha);
            Assert.Equal("chapter3   year2   month6", liveCera.transform.Find("All").GetComponent<UnityEngine.UI.Text>().text);
            // XCERA also stores the year and month it was given in the note.
            Assert.Equal(PrjAssign.Year.GEN1, w.Game.gbal.note.year);
            Assert.Equal(PrjAssign.Month.FUMI, w.Game.gbal.note.month);

            Assert.True(UnityHost.RunUntil(() => w.MessText == "done", 600), w.Log.ToString());
            // The comment hides by the time "done" shows, while the place caption hides later.
            Assert.False(liveCmnt.gameObject.activeSelf);
            Assert.True(UnityHost.RunUntil(() => !livePlace.gameObject.activeSelf, 300));
        }

        [Fact]
        public void SlashAndChapterIntroPlayTheirBundleAnimationsWithSoundAndVoice()
        {
            var slashPrefab = UnityHost.NewPrefab("SLASH_01", typeof(Animator), typeof(BundleAnimaAdvSlash));
            // The prefab's animator is set through reflection, both bundles are registered, and
            // the slash bundle is loaded ahead of XSLASH.
            ScenarioWorld.Set(slashPrefab.GetComponent<BundleAnimaAdvSlash>(), "animator", slashPrefab.GetComponent<Animator>());
            VisualRig.Bundles(("data/advslash.unity3d", new Object[] { slashPrefab }), ("data/advchapintro.unity3d", new Object[] { VisualRig.ChapIntroPrefab() }));
            Assert.True(VisualRig.Run(w.Game, LoadUtil.CoLoad("data/advslash/advslash.unity3d", false, true)));
            var parents = new System.Collections.Generic.List<GameObject> { ScenarioWorld.Node("Parent0", w.Mgr.gameObject), ScenarioWorld.Node("Parent1", w.Mgr.gameObject) };
            // Two parent objects; the slash is expected under the second.
            ScenarioWorld.Set(w.Mgr, "parentObjs", parents);
            VisualRig.Languages(w, 5, "chapter", "chapTitle");
            w.Rows("VID", "VID_ELSE");
            w.Game.gbal.note.chapter = PrjAssign.Chapter.CHAP_01;

            Start(("XSLASH", new[] { "SLASH_01", "NSE_SLASH" }), ("XCHAPINTRO", new string[0]));
            BundleAnimaAdvSlash slash = null;
            Assert.True(UnityHost.RunUntil(() => (slash = Object.FindObjectOfType<BundleAnimaAdvSlash>()) != null, 300), w.Log.ToString() + w.MessText + Process.thisMode);
            Assert.Equal("Parent1", slash.transform.parent.name);
            Assert.True(slash.IsPlaying);
            // Animation events are called by hand; the start event plays the sound named in the
            // command.
            slash.EventAnimStart();
            Assert.Equal("NSE_SLASH", w.Playing(Lib.AdxcsPlayer.SourceType.NSE));
            slash.EventAnimFinish();

            BundleAnimaChapIntro intro = null;
            Assert.True(UnityHost.RunUntil(() => (intro = Object.FindObjectOfType<BundleAnimaChapIntro>()) != null, 60), w.Log.ToString());
            // Unity's overloaded == treats a destroyed object as null, so this checks the slash
            // was destroyed.
            Assert.True(slash == null);
            // Chapter 1 picks the first rows of both language keys, joined by a line break.
            Assert.Equal("chapter1\nchapTitle1", intro.GetComponentInChildren<UnityEngine.UI.Text>().text);
            Assert.Same(Camera.main, intro.GetComponent<Canvas>().worldCamera);
            intro.EventAnimStart();
            // The intro's sound and voice are not named in the script.
            Assert.Equal("SSE_014", w.Playing(Lib.AdxcsPlayer.SourceType.SSE));
            intro.EventVoicePlay();
            Assert.Equal("NAK_0001_0012", w.Playing(Lib.AdxcsPlayer.SourceType.VOI));
            intro.EventAnimFinish();
            // The intro is still alive 10 frames after finishing and destroyed by the time "done"
            // shows.
            UnityHost.RunFrames(10);
            Assert.True(intro != null);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "done", 300), w.Log.ToString());
            Assert.True(intro == null);
        }

        [Fact]
        public void DigestSlidesInTakesTheMessagesLineByLineAndSlidesOut()
        {
            VisualRig.Digest(w);
            var none = new string[0];
            // Fades in, slides the digest in, shows two messages, then slides it out.
            Start(("XFADE", new[] { "XFIN,0.1" }),
                  ("XDGST", new[] { "Dgst.FIN" }),
                  ("XMESS", new[] { "one" }), ("XWAI", none),
                  ("XMESS", new[] { "two" }), ("XWAI", none),
                  ("XDGST", new[] { "Dgst.FOT" }));
            Qualalin.Adv2.Adv2UiDigest dg = null;
            Assert.True(UnityHost.RunUntil(() => (dg = w.Mgr.uiDigest) != null && dg.transform.Find("Current").gameObject.activeSelf, 300), w.Log.ToString());
            var rect = (RectTransform)dg.transform;
            UnityHost.RunFrames(10);
            // Ten frames in, the panel is mid-slide between -599 and -1; it reaches 0 by the time
            // the first line shows.
            Assert.InRange(rect.anchoredPosition.x, -599f, -1f);
            var line0 = dg.transform.Find("Current/Scroll/Content/Line0/Text").GetComponent<UnityEngine.UI.Text>();
            var line1 = dg.transform.Find("Current/Scroll/Content/Line1/Text").GetComponent<UnityEngine.UI.Text>();
            Assert.True(UnityHost.RunUntil(() => line0.text == "one", 300), w.Log.ToString());
            Assert.Equal(0f, rect.anchoredPosition.x);
            Assert.True(w.Game.gbal.adv2.scriptEnv.dgstEnable);
            // While the digest is on, messages go to its lines and the message window stays empty.
            Assert.Equal("", w.MessText);

            for (int i = 0; i < 20 && line1.text != "two"; i++)
            {
                Input.HostPressKey(KeyCode.Return);
                UnityHost.RunFrames(15);
            }
            Assert.Equal("two", line1.text);
            // Messages fill Line0 then Line1, and the earlier line is kept.
            Assert.Equal("one", line0.text);
            for (int i = 0; i < 20 && w.MessText != "done"; i++)
            {
                Input.HostPressKey(KeyCode.Return);
                UnityHost.RunFrames(15);
            }
            Assert.Equal("done", w.MessText);
            // FOT hides the current panel and turns dgstEnable off.
            Assert.False(dg.transform.Find("Current").gameObject.activeSelf);
            Assert.False(w.Game.gbal.adv2.scriptEnv.dgstEnable);
        }

        [Fact]
        public void BackTextDirectColourAnchorAndLoopScroll()
        {
            VisualRig.Languages(w, 3, "bgText");
            var none = new string[0];
            // The RGBA values 255, -1, 0 and 51 come out as 1, 1, 0 and 0.2 (51/255). The absolute
            // position (100,20) is then shifted by OUT_LX and -5, giving (100-1920, 15).
            Start(("XLCYDRAW", new[] { "XLCYLOAD,Lucy.Type.BACK,BG_001", "XLCYLOAD,Lucy.Type.BUST,BU_KON_DEF_00NML", "XLCYFADE,,0" }),
                  ("XBGTEXT", new[] { "bgText2" }),
                  ("XTWEEN_SET_RGBA", new[] { "Lucy.Type.BUST", "255", "-1", "0", "51" }),
                  ("XTWEEN_SET_APOS", new[] { "Lucy.Type.BUST", "TweenPosType.Absolute", "100", "20" }),
                  ("XTWEEN_SET_APOS", new[] { "Lucy.Type.BUST", "TweenPosType.Relative", "OUT_LX", "-5" }),
                  ("XLSB", new[] { "ScrollDir.Left", "2" }),
                  ("XMESS", new[] { "half" }), ("XWAI", none),
                  ("XLSE", none));
            Assert.True(UnityHost.RunUntil(() => w.MessText == "half", 600), w.Log.ToString());
            Assert.Equal("bgText2", lucy.transform.Find("BackText").GetComponent<UnityEngine.UI.Text>().text);
            var c = lucy.GetImageRGBA(Lucy.Type.BUST);
            Assert.Equal(new Color(1f, 1f, 0f, 0.2f), c);
            Assert.Equal(c, w.Game.gbal.adv2.scriptCmd.GetLcyIntrImageRGBA(Lucy.Type.BUST));
            Assert.Equal(new Vector2(100f - 1920f, 15f), lucy.GetInfoAnchorPos(Lucy.Type.BUST));
            var back = lucy.transform.Find("BACK/img").GetComponent<UnityEngine.UI.RawImage>();
            float x0 = back.uvRect.x;
            UnityHost.RunFrames(30);
            // After 30 frames of XLSB the back's uv x has moved 0.25, wrapped into 0 to 1 by
            // Mathf.Repeat.
            Assert.Equal(Mathf.Repeat(x0 + 0.25f, 1f), back.uvRect.x, 3);

            for (int i = 0; i < 20 && w.MessText != "done"; i++)
            {
                Input.HostPressKey(KeyCode.Return);
                UnityHost.RunFrames(15);
            }
            Assert.Equal("done", w.MessText);
            float x1 = back.uvRect.x;
            UnityHost.RunFrames(30);
            // After XLSE the uv x no longer changes over 30 frames.
            Assert.Equal(x1, back.uvRect.x);
        }
}
}
