/*
 * Checks two save-flow paths against a fresh StoryRig per test. In the first, a quick save is
 * taken mid-script and loaded back after the note has moved on. In the second, a new game resets
 * the note before Proceed leads to name entry. Both drive frames through UnityHost and read
 * results from the rig's note and Process's mode stack.
 */
using Qualalin.Game;
using Qualalin.Tests.Adv2;
using UnityEngine;
using Xunit;
using Chaprun = Qualalin.Game.PrjAssign.Chaprun;

namespace Qualalin.Tests.Adv2Visual
{
    /// <summary>New game and quick load: QualalinGame's pre/post processes and QuickMgrBase returning to note.loadmode.</summary>
    public class NewGameTests : HostTest
    {
        readonly StoryRig r;
        ScenarioWorld W { get { return r.W; } }

        public NewGameTests() { r = StoryRig.Build(); }

        /// <summary>
        /// Runs a coroutine on the game host through VisualRig; the bool it returns is asserted as
        /// the coroutine's success.
        /// </summary>
        bool Run(System.Collections.IEnumerator routine) { return VisualRig.Run(W.Game, routine); }

        [Fact]
        public void QuickLoadRestoresTheSavedStateAndReturnsToItsMode()
        {
            var none = new string[0];
            W.Rows("SC", "SC_Q01");
            // Script stops at two waits, so the save is taken at "first" and a correct load shows
            // "first" again.
            ScenarioWorld.WriteScripts(("SC_Q01", VisualRig.Script(("XMESS", new[] { "first" }), ("XWAI", none), ("XMESS", new[] { "second" }), ("XWAI", none), ("XEOS", none))));
            r.Note.chaprun = Chaprun.CHAP_03_05;
            W.Play("SC_Q01");
            Assert.True(UnityHost.RunUntil(() => W.MessText == "first", 600), W.Log.ToString());
            // The save preprocess runs before the quick-save coroutine; afterwards note.loadmode
            // must hold Adv2, the mode a quick load returns to.
            W.Game.SavePreprocess();
            Assert.True(Run(W.Game.saveMain.CoQuickAndAutoSave(SaveMain.QuickAutoType.Quick)), W.Log.ToString());
            Assert.Equal(Process.Mode.Adv2, r.Note.loadmode);

            // Presses Return at most 20 times, 15 frames apart, so a stuck script fails instead of
            // looping forever.
            for (int i = 0; i < 20 && W.MessText != "second"; i++)
            {
                Input.HostPressKey(KeyCode.Return);
                UnityHost.RunFrames(15);
            }
            Assert.Equal("second", W.MessText);
            // Moves the note to a later step and pushes Option, giving the load a state and a
            // stack entry to undo.
            r.Note.chaprun = Chaprun.CHAP_07_00;
            Process.Push(Process.Mode.Option);

            Assert.True(W.Game.saveMain.LoadLastedQuickData());
            W.Game.LoadPostprocess();
            // The popped entry equals the current mode read just before it.
            Assert.Equal(Process.thisMode, Process.Popd());
            Assert.Equal(Chaprun.CHAP_03_05, r.Note.chaprun);
            W.Process.Transit(Process.Mode.Quick);
            Assert.True(UnityHost.RunUntil(() => Process.thisMode == Process.Mode.Quick, 120), W.Log.ToString());
            // Quick mode is expected to hand back to Adv2 and replay from the saved point.
            Assert.True(UnityHost.RunUntil(() => Process.thisMode == Process.Mode.Adv2 && W.MessText == "first", 900), Process.thisMode + " [" + W.MessText + "] " + W.Log);
            Assert.False(W.Game.rdev.AutoSaveEnable);
        }

        [Fact]
        public void NewGameClearsTheRunAndProceedStartsWithNameEntry()
        {
            r.Note.chaprun = Chaprun.CHAP_05_03;
            r.Note.lname = "Old";
            W.Game.gbal.gflag.Set(1);
            W.Game.rdev.AutoSaveEnable = false;
            Process.Push(Process.Mode.Option);

            // With true, chaprun returns to START and flag 1 is cleared, but autosave stays off
            // and Option stays on the stack.
            W.Game.NewGameProcess(true);
            Assert.Equal(Chaprun.START, r.Note.chaprun);
            Assert.False(W.Game.gbal.gflag.Get(1));
            Assert.False(W.Game.rdev.AutoSaveEnable);
            Assert.Equal(Process.Mode.Option, Process.Popd());

            Process.Push(Process.Mode.Option);
            W.Game.NewGameProcess();
            Assert.True(W.Game.rdev.AutoSaveEnable);
            Assert.Equal(Process.thisMode, Process.Popd());
            W.Process.Transit(Process.Mode.Proceed);
            // Proceed is expected to reach Name mode and advance chaprun from START to CHAP_00_00.
            Assert.True(UnityHost.RunUntil(() => Process.thisMode == Process.Mode.Name, 300), W.Log.ToString());
            Assert.Equal(Chaprun.CHAP_00_00, r.Note.chaprun);
        }
    }
}
