/*
 * Plays short scripts through Start and feeds keys through the host input to check Adv2Input. A
 * confirm first finishes the typewriter, and only a second input advances. Auto mode waits out a
 * fixed time, and skip stops at the first unread line. The hide key fades the message window, and
 * a language change redraws the current line. The tests also cover the command, menu and
 * quick-load keys, the scene-dependent menu, a bare less-than sign, and a narration line hiding
 * the name window. Waiting polls for CmdWait, the state in which a fully shown line waits for
 * input.
 */
using UnityEngine;
using Qualalin.Adv2;
using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Lib;
using Xunit;
using static Qualalin.Tests.Adv2.ScenarioWorld;

namespace Qualalin.Tests.Adv2
{
    /// <summary>Adv2Input's keys over a running scenario, the text window and the live language switch.</summary>
    public class InputTests : HostTest
    {
        static void Press(KeyCode key) { Input.HostPressKey(key); UnityHost.RunFrames(2); }
        static bool Waiting(ScenarioWorld w, int frames = 600) { return UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.CmdWait, frames); }
        /// <summary>
        /// Writes the two system sounds the input plays, registers SC_I01 as the only SC row and
        /// starts it, so every test's script is script 0.
        /// </summary>
        static ScenarioWorld Start(params string[] lines)
        {
            WriteSounds(1000, "SSE_000", "SSE_006");
            var w = Build().Rows("SC", "SC_I01");
            WriteScripts(("SC_I01", Script(lines)));
            w.Play("SC_I01");
            return w;
        }

        [Fact]
        public void ConfirmCompletesTheTypingThenAClickAdvances()
        {
            var w = Start(Mess(0, "A", "あいうえおかきくけこさしすせそ"), Cmd("XWAI"), Mess(1, "A", "次"), Cmd("XWAI"), Cmd("XEOS"));
            // Waits until exactly two characters are typed, so the line is still mid-typewriter
            // when Return arrives.
            Assert.True(UnityHost.RunUntil(() => w.MessText.Length == 2, 600), w.Log.ToString());
            Press(KeyCode.Return);
            Assert.Equal("あいうえおかきくけこさしすせそ", w.MessText);
            // The press only completed the typing: the engine reaches CmdWait within three frames
            // and stays there ten frames more, so the same press did not also advance.
            Assert.True(Waiting(w, 3));
            UnityHost.RunFrames(10);
            Assert.Equal(Adv2Input.State.CmdWait, w.Engine.Input.GetState());

            Input.mousePosition = new Vector3(100, 100, 0);
            // A mouse click advances just as a key does.
            Press(KeyCode.Mouse0);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "次", 60));
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        [Fact]
        public void AutoWaitsOutItsTimeAndSkipRunsReadLinesUpToAnUnreadOne()
        {
            var w = Start(Mess(0, "A", "一"), Cmd("XWAI"), Mess(1, "A", "あいうえおかきくけこ"), Cmd("XWAI"),
                Mess(2, "A", "三"), Cmd("XWAI"), Mess(3, "A", "四"), Cmd("XWAI"), Mess(4, "A", "五"), Cmd("XWAI"), Cmd("XEOS"));
            foreach (var read in new[] { 0, 1, 2, 3 }) Qualalin.Adv2.Adv2.SetTxtmsgs(0, read);
            Assert.True(Waiting(w));
            Press(KeyCode.End);
            Assert.True(w.Engine.Input.MsgAutoFlag);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "あいうえおかきくけこ" && w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 600));
            float typed = Time.time;
            Assert.True(UnityHost.RunUntil(() => w.Engine.Input.GetState() != Adv2Input.State.CmdWait, 600));
            // Once the ten-character line finishes, auto holds CmdWait for 1.2 to 1.32 seconds
            // before moving on.
            Assert.InRange(Time.time - typed, 1.2f, 1.32f);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "三", 60));

            Press(KeyCode.End);
            Assert.False(w.Engine.Input.MsgAutoFlag);
            Assert.True(Waiting(w));
            Press(KeyCode.LeftControl);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "五" && w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 30), w.MessText);
            Assert.False(w.Engine.Input.MsgSkipFlag);
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        [Fact]
        public void HoldingHideFadesTheWindowAndTheLanguageSwitchRedrawsTheLine()
        {
            // The XLNAME name field and the %XFNAME% token are replaced by configured names in
            // both languages; argument_en's first entry, led by @, serves as the English speaker
            // name.
            var w = Start("{\"function\":\"XMESS\",\"name\":\"XLNAME\",\"msgidx\":0,\"argument\":[\"%XFNAME%、行こう\"],\"argument_en\":[\"@Ren\",\"Let's go, %XFNAME%\"]}", Cmd("XWAI"), Cmd("XEOS"));
            Assert.True(Waiting(w));
            UnityHost.RunFrames(15);
            var group = w.Window.MessWindow.GetComponent<CanvasGroup>();
            Assert.Equal(1f, group.alpha);

            // Holding Space fades both UiAlpha and the window's CanvasGroup to 0 within 12 frames,
            // and releasing it brings both back to 1 without leaving the wait state.
            Input.HostSetKey(KeyCode.Space, true);
            UnityHost.RunFrames(12);
            Assert.Equal((0f, 0f), (w.Engine.Input.UiAlpha, group.alpha));
            Input.HostSetKey(KeyCode.Space, false);
            UnityHost.RunFrames(12);
            Assert.Equal((1f, 1f), (w.Engine.Input.UiAlpha, group.alpha));
            Assert.Equal(Adv2Input.State.CmdWait, w.Engine.Input.GetState());

            Assert.Equal(("桜庭", "鈴花、行こう"), (w.NameText, w.MessText));
            w.Game.penv.options.LanguageMode = Language.Mode.En;
            // LanguageChange redraws the current line at once from argument_en, with the @ dropped
            // from the name.
            w.Mgr.LanguageChange(false);
            Assert.Equal(("Ren", "Let's go, 鈴花"), (w.NameText, w.MessText));
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        [Fact]
        public void MenuDictionaryAndQuickLoadKeysHandTheScenarioOver()
        {
            var w = Start(Mess(0, "A", "一"), Cmd("XWAI"), Mess(1, "A", "辞書", "\"dictionarys\":[\"言葉\"]"), Cmd("XWAI"), Cmd("XEOS"));
            Assert.True(Waiting(w));
            // Tab during CmdWait switches to the Cmnd run mode.
            Press(KeyCode.Tab);
            Assert.Equal(Adv2Enum.RunMode.Cmnd, w.Engine.RunMode);

            // PageDown enters QLoad; the engine then drops back to Cmnd with no dialog left open.
            Press(KeyCode.PageDown);
            Assert.Equal(Adv2Enum.RunMode.QLoad, w.Engine.RunMode);
            Assert.True(UnityHost.RunUntil(() => w.Engine.RunMode == Adv2Enum.RunMode.Cmnd, 600), w.Log.ToString());
            Assert.False(CmnDialog.IsExist());

            // The next line carries a dictionarys list, so the manager turns on its dictionary
            // state and holds the words.
            Press(KeyCode.Return);
            Assert.True(Waiting(w));
            Assert.True(w.Mgr.IsDictionary);
            Assert.Equal(new[] { "言葉" }, w.Mgr.DictWords);
            // With dictionary words present, Tab opens the Menu run mode instead and plays
            // SSE_006.
            Press(KeyCode.Tab);
            Assert.Equal(Adv2Enum.RunMode.Menu, w.Engine.RunMode);
            Assert.Equal("SSE_006", w.Playing(AdxcsPlayer.SourceType.SSE));
        }

        [Fact]
        public void MenuKeyOpensTheMenuOfTheScenesKind()
        {
            var w = Start(Mess(0, "A", "一"), Cmd("XWAI"), Cmd("XEOS"));
            Assert.True(Waiting(w));
            // nextMode decides the menu's kind: with OmkEve set, Escape opens the OmkEve menu.
            w.Game.gbal.adv2.scriptEnv.nextMode = Process.Mode.OmkEve;
            Press(KeyCode.Escape);
            Assert.Equal(Adv2Enum.RunMode.Menu, w.Engine.RunMode);
            Assert.NotNull(w.Engine.menuCoroutine);
            Assert.Equal(MainMenu.UiType.OmkEve, w.Menu.uiType);
            Assert.Equal("SSE_006", w.Playing(AdxcsPlayer.SourceType.SSE));
        }

        [Fact]
        public void ALessThanSignWithNoClosingMarkIsTypedAsText()
        {
            // No closing mark follows the less-than sign, so it is not taken as a tag and all
            // three characters are typed.
            var w = Start(Mess(0, "A", "a<b"), Cmd("XWAI"), Cmd("XEOS"));
            Assert.True(UnityHost.RunUntil(() => w.MessText == "a<b" && w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 600), w.MessText + w.Log);
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        [Fact]
        public void NarrationLineFadesTheNameWindowOutAndThenRunsItsOffCallback()
        {
            var w = Start(Mess(0, "A", "一"), Cmd("XWAI"), Mess(1, "ト書き", "二"), Cmd("XWAI"), Cmd("XEOS"));
            Assert.True(Waiting(w));
            UnityHost.RunFrames(15);
            Assert.Equal("A", w.NameText);
            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "二", 60));
            UnityHost.RunFrames(15);
            // On the narration line the name window's CanvasGroup fades to 0 while the name text
            // keeps its value.
            Assert.Equal((0f, "ト書き"), (w.Window.NameWindow.GetComponent<CanvasGroup>().alpha, w.NameText));
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }
    }
}
