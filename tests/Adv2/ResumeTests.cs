/*
 * Checks that a quick save restores a running scenario. PageUp saves through the Menu run mode,
 * and later commands then change the music and the back layer. PageDown followed by a confirmed
 * dialog reloads the save. The reload brings back the saved line and its speaker, the layer's
 * position and colour, and the music and ambience that were playing. The choice test does the same
 * with a save taken while a choice is open. The last test pins which scriptInf values
 * Adv2Engine.IsRestore treats as a restore point.
 */
using UnityEngine;
using Qualalin.Adv2;
using Qualalin.Game;
using Qualalin.Lib;
using Xunit;
using static Qualalin.Tests.Adv2.ScenarioWorld;

namespace Qualalin.Tests.Adv2
{
    /// <summary>A quick save taken mid-scenario, quick-loaded later, resumes at its line with its layers
    /// and sound (Adv2MgrBase.CoRestore and the restore branch of Adv2Engine).</summary>
    public class ResumeTests : HostTest
    {
        static void Press(KeyCode key) { Input.HostPressKey(key); UnityHost.RunFrames(2); }
        static bool Waiting(ScenarioWorld w, int frames = 600) { return UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.CmdWait, frames); }

        [Fact]
        public void QuickSaveThenQuickLoadResumesAtTheSavedLineWithItsLayersAndSound()
        {
            // Both sounds for each track are written so the players can report what is playing,
            // along with the system sounds the keys use.
            WriteSounds(60000, "BGM_01", "BGM_02", "ESE_01", "SSE_000", "SSE_006");
            var w = Build().Rows("SC", "SC_S01").Rows("BGM", "BGM_01", "BGM_02").Rows("ESE", "ESE_01");
            WriteScripts(("SC_S01", Script(Cmd("SBGM", "BGM_01"), Cmd("SESE", "ESE_01"),
                Cmd("XTWEEN_SET_APOS", "BACK", "TweenPosType.Absolute", "120", "-40"), Cmd("XTWEEN_SET_RGBA", "BACK", "255", "128", "64", "255"),
                Mess(0, "A", "一"), Cmd("XWAI"), Mess(1, "B", "二"), Cmd("XWAI"),
                Cmd("SBGM", "BGM_02"), Cmd("XTWEEN_SET_APOS", "BACK", "TweenPosType.Absolute", "0", "0"),
                Mess(2, "C", "三"), Cmd("XWAI"), Cmd("XEOS"))));
            w.Play("SC_S01");
            Assert.True(Waiting(w)); Press(KeyCode.Return);
            Assert.True(Waiting(w));
            Assert.Equal("二", w.MessText);

            Press(KeyCode.PageUp);
            Assert.Equal(Adv2Enum.RunMode.Menu, w.Engine.RunMode);
            Assert.True(UnityHost.RunUntil(() => w.Engine.RunMode == Adv2Enum.RunMode.Cmnd, 600), w.Log.ToString());
            Assert.True(w.Game.saveMain.ExistLastedQuickData());

            // Advancing applies the later commands, so the reload has something to undo.
            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "三" && w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 600));
            Assert.Equal("BGM_02", w.Playing(AdxcsPlayer.SourceType.BGM));
            Assert.Equal(Vector2.zero, w.Game.lucy.GetInfoAnchorPos(Lucy.Type.BACK));

            Press(KeyCode.PageDown);
            Assert.True(UnityHost.RunUntil(() => CmnDialog.IsExist() && Joycon.enabled && Joycon.ValidName == "DialogBase", 120), w.Log.ToString());
            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "二" && w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 900), w.MessText + w.Log);
            Assert.Equal(Process.Mode.Adv2, Process.thisMode);
            Assert.Equal(new Vector2(120, -40), w.Game.lucy.GetInfoAnchorPos(Lucy.Type.BACK));
            // The script's 0-255 channel values are stored as fractions, so 128 becomes 128/255
            // and 255 becomes 1.
            Assert.Equal(new Color(1, 128 / 255f, 64 / 255f, 1), w.Game.lucy.GetImageRGBA(Lucy.Type.BACK));
            Assert.Equal(("BGM_01", "ESE_01"), (w.Playing(AdxcsPlayer.SourceType.BGM), w.Playing(AdxcsPlayer.SourceType.ESE)));
            Assert.Equal("B", w.NameText);

            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "三", 600), w.Log.ToString());
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }
    
        [Fact]
        public void SaveAtAChoiceResumesAtThatChoiceWithItsMessageShown()
        {
            WriteSounds(60000, "SSE_000", "SSE_006");
            var w = Build().Rows("SC", "SC_S01");
            // MSTD with branch id 0 offers two choices, jumping to L_A or L_B.
            WriteScripts(("SC_S01", Script(Mess(0, "A", "一"), Cmd("XWAI"), Mess(1, "B", "どうする？"),
                "{\"function\":\"MSTD\",\"msgidx\":1,\"argument\":[\"SEL\",\"0\",\"\",\"甲,L_A\",\"乙,L_B\"]}",
                "*L_A", Mess(2, "C", "甲だ"), Cmd("XWAI"), Cmd("XEOS"), "*L_B", Mess(3, "C", "乙だ"), Cmd("XWAI"), Cmd("XEOS"))));
            w.Play("SC_S01");
            Assert.True(Waiting(w)); Press(KeyCode.Return);
            // The save waits until the choice is shown, input is enabled and no earlier save is
            // still running.
            Assert.True(UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.Branch && Joycon.enabled && !w.Menu.IsSaving, 600));
            Press(KeyCode.PageUp);
            Assert.Equal(Adv2Enum.RunMode.Menu, w.Engine.RunMode);
            Assert.True(UnityHost.RunUntil(() => w.Engine.RunMode == Adv2Enum.RunMode.Cmnd, 600), w.Log.ToString());
            // Two Returns take the first choice and lead to L_A.
            Press(KeyCode.Return); Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "甲だ" && w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 600));

            Press(KeyCode.PageDown);
            Assert.True(UnityHost.RunUntil(() => CmnDialog.IsExist() && Joycon.enabled && Joycon.ValidName == "DialogBase", 120), w.Log.ToString());
            Press(KeyCode.Return);
            // The reload stops at the choice rather than after it, and shows the question and its
            // speaker again beneath it.
            Assert.True(UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.Branch && Joycon.enabled, 900), w.MessText + w.Log);
            Assert.Equal(("どうする？", "B"), (w.MessText, w.NameText));
            Assert.Equal(("MSTD", "SEL", 1), (w.Game.gbal.adv2.scriptInf.function, w.Game.gbal.adv2.scriptInf.value, w.Game.gbal.adv2.scriptInf.msgIdx));
            // This time the second choice is taken, showing the choice was rebuilt from the save.
            Press(KeyCode.DownArrow); Press(KeyCode.DownArrow); Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => w.MessText == "乙だ", 600), w.Log.ToString());
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        [Fact]
        public void OnlyASavedPointOrAMenuChoiceCountsAsRestore()
        {
            // A fresh ScriptInf is not a restore point. The two-argument Set counts with MSTD and
            // SCR_MENU_TOP but not with MRND and SEL. The three-argument Set counts only when its
            // function is XMESS, not when the function is empty.
            var inf = new Adv2Engine.ScriptInf();
            Assert.False(Adv2Engine.IsRestore(inf));
            inf.Set("MSTD", "SCR_MENU_TOP");
            Assert.True(Adv2Engine.IsRestore(inf));
            inf.Set("MRND", "SEL");
            Assert.False(Adv2Engine.IsRestore(inf));
            inf.Set(4, "", "");
            Assert.False(Adv2Engine.IsRestore(inf));
            inf.Set(4, "XMESS", "");
            Assert.True(Adv2Engine.IsRestore(inf));
        }
}
}
