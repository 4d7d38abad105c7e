/*
 * Drives a three-line scenario to exercise the backlog. Home opens its list in the Log run mode.
 * Rows show each line's text and a jump mark, Space replays the selected row's voice, and Return
 * asks for confirmation before jumping back. The jump rewinds flags and the script position to
 * that line's snapshot. A second test fills the ring past its size and reads it back by slot,
 * showing the wrap-around and the snapshot kept with each entry.
 */
using System.Linq;
using UnityEngine;
using Qualalin.Adv2;
using Qualalin.Game;
using Qualalin.Lib;
using Xunit;
using static Qualalin.Tests.Adv2.ScenarioWorld;

namespace Qualalin.Tests.Adv2
{
    /// <summary>The backlog ring, its list window, voice replay and the jump back.</summary>
    public class BacklogTests : HostTest
    {
        /// <summary>
        /// The two frames after the press let the scene react before the test reads any state.
        /// </summary>
        static void Press(KeyCode key) { Input.HostPressKey(key); UnityHost.RunFrames(2); }
        static bool Waiting(ScenarioWorld w) { return UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 600); }

        [Fact]
        public void BacklogListsTheLinesReplaysAVoiceAndJumpsBackAfterConfirm()
        {
            WriteSounds(60000, "KON_0002", "SSE_000", "SSE_003");
            var w = Build().Rows("SC", "SC_B01").Rows("GF", "GF_M1").Rows("VID", "VID_KON");
            // The jump back ends with Process in Quick mode, which the test waits for, so an
            // inactive manager is registered in the active manager list for that mode.
            var quick = Inactive("QuickMgr", typeof(ManagerBase));
            w.Process.setActiveMgrList.Add(quick.GetComponent<ManagerBase>());
            WriteScripts(("SC_B01", Script(Mess(1, "A", "一"), Cmd("XWAI"),
                Mess(2, "B", "二", "\"voice\":\"KON_0002\",\"vid\":\"VID_KON\""), Cmd("XWAI"),
                Cmd("FSG", "GF_M1"), Mess(3, "C", "三"), Cmd("XWAI"), Cmd("XEOS"))));
            w.Play("SC_B01");
            Assert.True(Waiting(w)); Press(KeyCode.Return);
            Assert.True(Waiting(w)); Press(KeyCode.Return);
            Assert.True(Waiting(w));
            // GF_M1 is the only GF row, so the FSG after the second line sets flag 0.
            Assert.True(w.Game.gbal.gflag.Get(0));

            Press(KeyCode.Home);
            Assert.Equal(Adv2Enum.RunMode.Log, w.Engine.RunMode);
            Assert.True(UnityHost.RunUntil(() => Joycon.ValidName == "Adv2UiBacklog", 120), w.Log.ToString());
            var rows = w.UiBacklog.GetComponentsInChildren<Adv2UiLogWindow>();
            Assert.Equal(new[] { "一", "二", "三" }, rows.Select(r => ((UnityEngine.UI.Text)Get(r, "messTxt")).text));
            // The newest row is the line currently shown and has no jump mark; the two older rows
            // have one.
            Assert.Equal(new[] { true, true, false }, rows.Select(r => ((UnityEngine.UI.Image)Get(r, "jumpImg")).gameObject.activeSelf));
            // The list opens with the newest row selected.
            Assert.Equal(2, w.UiBacklog.SelectIndex);

            Press(KeyCode.UpArrow);
            Assert.Equal(1, w.UiBacklog.SelectIndex);
            Press(KeyCode.Space);
            Assert.Equal("KON_0002", w.Playing(AdxcsPlayer.SourceType.VOI));

            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => CmnDialog.IsExist() && Joycon.enabled && Joycon.ValidName == "DialogBase", 120), w.Log.ToString());
            // Escape on the confirm dialog cancels, so the flag and the selection stay as they
            // were.
            Press(KeyCode.Escape);
            Assert.True(UnityHost.RunUntil(() => !CmnDialog.IsExist() && Joycon.ValidName == "Adv2UiBacklog", 120), w.Log.ToString());
            Assert.True(w.Game.gbal.gflag.Get(0));
            Assert.Equal(1, w.UiBacklog.SelectIndex);
            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => CmnDialog.IsExist() && Joycon.enabled && Joycon.ValidName == "DialogBase", 120), w.Log.ToString());
            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => Process.thisMode == Process.Mode.Quick, 600), w.Log.ToString());
            // Row 1 holds the snapshot taken at message 2, before FSG ran. Loading it clears flag
            // 0 again, points scriptInf back at that XMESS and stops the engine's run.
            Assert.False(w.Game.gbal.gflag.Get(0));
            Assert.Equal(("SC_B01", 2, "XMESS"), (w.Game.gbal.adv2.scriptInf.scriptName, w.Game.gbal.adv2.scriptInf.msgIdx, w.Game.gbal.adv2.scriptInf.function));
            Assert.Null(w.Engine.EngineEnumerator);
            Assert.Equal("巻き戻し", w.Engine.Backlog.Datas[w.Engine.Backlog.DataIndex].function);
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        [Fact]
        public void RingKeepsTheLast200LinesEachWithItsSnapshot()
        {
            var w = Build();
            var log = w.Engine.Backlog;
            for (int i = 0; i < 205; i++)
            {
                w.Game.gbal.adv2.scriptInf.msgIdx = i;
                var m = new Qualalin.Adv.AdvScript.Data.Message { function = "XMESS", msgidx = i };
                m.argument.Add("line" + i);
                Assert.True(log.SetData(m));
            }
            // The slot is the write number mod 200. Write 204 lands in slot 4, so DataIndex is 4,
            // and slot 5 still holds write 5, the oldest one kept; writes 0 to 4 were overwritten.
            Assert.Equal((200, 4), (log.DataCount, log.DataIndex));
            Assert.Equal("line204", log.Datas[4].argument[0]);
            Assert.Equal("line5", log.Datas[5].argument[0]);

            Assert.True(log.ExistData(5));
            // Each SetData stored the scriptInf msgIdx current at write time, so loading slot 5
            // puts 5 back.
            Assert.True(log.LoadData(5));
            Assert.Equal(5, w.Game.gbal.adv2.scriptInf.msgIdx);
            Assert.False(log.ExistData(-1));

            // Init empties the ring: no entries and a DataIndex of -1, so no slot exists.
            log.Init();
            Assert.Equal((0, -1), (log.DataCount, log.DataIndex));
            Assert.False(log.ExistData(0));
        }
        }
}
