/*
 * Runs small inline scripts and reads flags, counters, trust values, branch records, the backlog
 * and save indexes to check what commands do. Run builds a world with GF_A, GF_B and fourteen mark
 * flags, one system flag and one counter, and lets the caller add rows. It then plays SC_R01 and
 * waits until script 0 reports its XEOS. The scripts set a mark flag on the paths that should run,
 * so the marks left on show which jumps and branches were taken.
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
    /// <summary>Conditions, flag setters and jumps, waits, sound, read marks, autosave points.</summary>
    public class ScenarioRuleTests : HostTest
    {
        /// <summary>
        /// GF_M1 to GF_M14, in row order after GF_A and GF_B.
        /// </summary>
        static readonly string[] Marks = Enumerable.Range(1, 14).Select(i => "GF_M" + i).ToArray();

        static ScenarioWorld Run(string script, System.Action<ScenarioWorld> rows, int frames = 600)
        {
            // Row order fixes the indexes: GF_A is flag 0, GF_B is flag 1 and GF_M1 is flag 2,
            // while SF_A and CC_X are each index 0.
            var w = Build().Rows("SC", "SC_R01").Rows("GF", new[] { "GF_A", "GF_B" }.Concat(Marks).ToArray()).Rows("SF", "SF_A").Rows("CC", "CC_X");
            rows(w);
            WriteScripts(("SC_R01", script));
            w.Play("SC_R01");
            // Bit 0 of script2 turns on when SC_R01 runs XEOS, so this waits out the whole script.
            Assert.True(UnityHost.RunUntil(() => w.Game.penv.script2.Get(0), frames), w.Log.ToString());
            return w;
        }

        /// <summary>Character ids for the trust commands: the ID rows and their status entries, in order.</summary>
        static void Characters(ScenarioWorld w, params string[] ids)
        {
            // Status entry i gets character id i, in the same order as the ID rows, so ID_A maps
            // to trust slot 0.
            w.Rows("ID", ids);
            w.Game.appGameData.statusCid = Child<AppGameDataStatusCid>(w.Game.appGameData, "StatusCid");
            Set(w.Game.appGameData.statusCid, "datas", ids.Select((_, i) => (PrjAssign.idCHR)i).ToList());
        }

        /// <summary>
        /// Looks a flag's index up by its row name instead of hard-coding it.
        /// </summary>
        static bool Flag(ScenarioWorld w, string gf) { return w.Game.gbal.gflag.Get(UsrDef.IntParse("GF", gf)); }

        [Fact]
        public void ConditionsFlagSettersAndJumpsTakeTheirBranches()
        {
            // Trace: GF_A and SF_A are set, GF_B is cleared, and CC_X is 5 + 2 - 3 = 4. In block
            // 0, GF_A holds and 4 >= 4, so M1 runs. In block 1, GF_B fails and the XELSEIF's OR
            // passes on SF_A, so M4 runs. Block 2 fails on GF_B, so M7 runs. GSG jumps past M8,
            // GNG and GNS fall through to M9 and M10, and PGF jumps past M11. With SF_A cleared,
            // GSS falls through to M12, GON skips M13, and GABL skips M14 once ID_A's trust is 5.
            var w = Run(Script(
                Cmd("FSG", "GF_A"), Cmd("FSS", "SF_A"), Cmd("FCG", "GF_B"),
                Cmd("XCCTER", "CC_X", "5", "Ccter.EQU"), Cmd("XCCTER", "CC_X", "2", "Ccter.PLS"), Cmd("XCCTER", "CC_X", "3", "Ccter.MNS"),
                Cmd("XIF", "0", "C_GF(GF_A)", "C_EQU", "1", "C_AND", "C_CCTER(CC_X)", "C_GTE", "4", "END"), Cmd("FSG", "GF_M1"),
                Cmd("XELSE", "0"), Cmd("FSG", "GF_M2"), Cmd("XENDIF", "0"),
                Cmd("XIF", "1", "C_GF(GF_B)", "C_EQU", "1", "END"), Cmd("FSG", "GF_M3"),
                Cmd("XELSEIF", "1", "C_GF(GF_B)", "C_EQU", "1", "C_OR", "C_SF(SF_A)", "C_EQU", "C_TRUE", "END"), Cmd("FSG", "GF_M4"),
                Cmd("XELSE", "1"), Cmd("FSG", "GF_M5"), Cmd("XENDIF", "1"),
                Cmd("XIF", "2", "C_GF(GF_A)", "C_EQU", "1", "C_AND", "C_GF(GF_B)", "C_EQU", "1", "END"), Cmd("FSG", "GF_M6"),
                Cmd("XELSE", "2"), Cmd("FSG", "GF_M7"), Cmd("XENDIF", "2"),
                Cmd("GSG", "GF_A", "L1"), Cmd("FSG", "GF_M8"),
                "*L1", Cmd("GNG", "GF_A", "L2"), Cmd("FSG", "GF_M9"),
                "*L2", Cmd("GNS", "SF_A", "L3"), Cmd("FSG", "GF_M10"),
                "*L3", Cmd("PGF", "L4", "GF_A", "GF_M1"), Cmd("FSG", "GF_M11"),
                "*L4", Cmd("FCS", "SF_A"), Cmd("GSS", "SF_A", "L5"), Cmd("FSG", "GF_M12"),
                "*L5", Cmd("FCG", "GF_A"), Cmd("GON", "L6"), Cmd("FSG", "GF_M13"),
                "*L6", Cmd("XABL", "ID_A", "5"), Cmd("GABL", "ID_A", "5", "L7"), Cmd("FSG", "GF_M14"),
                "*L7", Cmd("XEOS")), w => Characters(w, "ID_A"));

            Assert.Equal(new[] { "GF_M1", "GF_M4", "GF_M7", "GF_M9", "GF_M10", "GF_M12" }, Marks.Where(m => Flag(w, m)));
            // FCG and FCS at L4 and L5 cleared GF_A and SF_A again; counter 0 ends at 4 and ID_A's
            // trust at 5.
            Assert.False(Flag(w, "GF_A"));
            Assert.False(w.Game.penv.sysflag.Get(0));
            Assert.Equal(4, w.Game.gbal.ccter.Get(0));
            Assert.Equal(5, w.Game.gbal.note.trust[0]);
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }
    
        [Fact]
        public void XloadGivesAShortLabelItsPrefixAndStartsThere()
        {
            var w = Build().Rows("SC", "SC_R01", "SC_R02").Rows("GF", Marks);
            // XLOAD's short label B2 becomes SCR_B2 and the second script starts there, so the
            // GF_M1 before that label never runs.
            WriteScripts(("SC_R01", Script(Cmd("XLOAD", "SC_R02", "B2"))),
                ("SC_R02", Script(Cmd("FSG", "GF_M1"), "*SCR_B2", Cmd("FSG", "GF_M2"), Cmd("XEOS"))));
            w.Play("SC_R01");
            // Waits for SC_R02, script 1, to reach XEOS.
            Assert.True(UnityHost.RunUntil(() => w.Game.penv.script2.Get(1), 600), w.Log.ToString());
            Assert.Equal("SCR_B2", w.Game.gbal.adv2.scriptInf.startLabel);
            Assert.Equal(new[] { "GF_M2" }, Marks.Where(m => Flag(w, m)));
        }

        [Fact]
        public void RandomChoiceInEnglishAnsweredByClicksIsRecordedLoggedAndJumps()
        {
            var w = Build().Rows("SC", "SC_R01").Rows("GF", Marks);
            // MRND uses branch id 3 and shows its three items in an order the test does not rely
            // on. The test therefore sorts the texts and finds the slot showing Otsu, the English
            // text of the item that jumps to L_B.
            WriteScripts(("SC_R01", Script(
                "{\"function\":\"MRND\",\"msgidx\":5,\"argument\":[\"SEL\",\"3\",\"\",\"甲,L_A\",\"乙,L_B\",\"丙,L_C\"],\"argument_en\":[\"Ka\",\"Otsu\",\"Hei\"]}",
                "*L_A", Cmd("FSG", "GF_M1"), Cmd("XEOS"),
                "*L_B", Cmd("FSG", "GF_M2"), Cmd("XEOS"),
                "*L_C", Cmd("FSG", "GF_M3"), Cmd("XEOS"))));
            w.Game.penv.options.LanguageMode = Language.Mode.En;
            w.Play("SC_R01");
            Assert.True(UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.Branch, 600), w.Log.ToString());

            var items = w.UiBranch.GetComponentsInChildren<Adv2UiBranchItem>();
            Assert.Equal(new[] { "Hei", "Ka", "Otsu" }, items.Select(i => i.GetComponentInChildren<UnityEngine.UI.Text>().text).OrderBy(t => t));
            int slot = System.Array.FindIndex(items, i => i.GetComponentInChildren<UnityEngine.UI.Text>().text == "Otsu");
            // Two clicks on the same slot take that item, just as two Returns take a choice.
            w.ClickItem(slot);
            w.ClickItem(slot);

            Assert.True(UnityHost.RunUntil(() => w.Game.penv.script2.Get(0), 600), w.Log.ToString());
            Assert.Equal(new[] { false, true, false }, new[] { "GF_M1", "GF_M2", "GF_M3" }.Select(m => Flag(w, m)));
            // Item 1 of branch 3 is recorded as taken, and item 0 is not.
            Assert.True(w.Game.penv.branchs.Get("SC_R01", 3, 1));
            Assert.False(w.Game.penv.branchs.Get("SC_R01", 3, 0));
            // The choice is logged as the newest backlog entry, holding the chosen item's text in
            // both languages.
            var logged = w.Engine.Backlog.Datas[w.Engine.Backlog.DataIndex];
            Assert.Equal(("MRND", "乙", "Otsu"), (logged.function, logged.argument[0], logged.argument_en[0]));
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        [Fact]
        public void SoundCommandsPlayAndRecordAndTimedWaitHolds()
        {
            WriteSounds(60000, "BGM_01", "ESE_01", "NSE_01", "SSE_000", "SSE_003");
            var w = Build().Rows("SC", "SC_R01").Rows("GF", Marks).Rows("BGM", "BGM_01").Rows("ESE", "ESE_01").Rows("NSE", "NSE_01").Rows("SSE", "SSE_000", "SSE_003");
            // One command each for music, ambience, noise and the memory sound. XWTM 0.5 must hold
            // about half a second before GF_M1, and XWTM 60 keeps the script from ending.
            WriteScripts(("SC_R01", Script(Cmd("SBGM", "BGM_01"), Cmd("SESE", "ESE_01"), Cmd("SNSE", "NSE_01"), Cmd("SMEM", "SSE_003"),
                Cmd("XWTM", "0.5"), Cmd("FSG", "GF_M1"), Cmd("XWTM", "60"), Cmd("XEOS"))));
            w.Play("SC_R01");
            Assert.True(UnityHost.RunUntil(() => w.Playing(AdxcsPlayer.SourceType.BGM) != "", 600), w.Log.ToString());
            Assert.Equal(("BGM_01", "ESE_01", "NSE_01", "SSE_003"), (w.Playing(AdxcsPlayer.SourceType.BGM), w.Playing(AdxcsPlayer.SourceType.ESE),
                w.Playing(AdxcsPlayer.SourceType.NSE), w.Playing(AdxcsPlayer.SourceType.SSE)));
            // scriptCmd keeps the BGM and ESE names in same, and sndbgms marks BGM_01, row 0, as
            // heard.
            Assert.Equal(("BGM_01", "ESE_01"), (w.Game.gbal.adv2.scriptCmd.BgmCmd.same, w.Game.gbal.adv2.scriptCmd.EseCmd.same));
            Assert.True(w.Game.penv.sndbgms.Get(0));

            float start = Time.time;
            Assert.True(UnityHost.RunUntil(() => Flag(w, "GF_M1"), 600));
            // 0.5 seconds with 0.05 seconds of leeway either way.
            Assert.InRange(Time.time - start, 0.45f, 0.55f);
            // 120 frames later the 60-second wait still holds, so script 0 has not reached XEOS.
            UnityHost.RunFrames(120);
            Assert.False(w.Game.penv.script2.Get(0));
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        [Fact]
        public void ReadMarksAndAutosavePointsFollowTheScript()
        {
            // SC_R00 takes row 0, so SC_R01 is script 1 and its read marks land at non-zero flat
            // offsets.
            var w = Build().Rows("SC", "SC_R00", "SC_R01").Rows("GF", Marks);
            WriteScripts(("SC_R01", Script(Mess(3, "A", "一"), Cmd("XWAI"), Cmd("GON", "L2"),
                "*L1", Cmd("FSG", "GF_M1"),
                "*L2", Cmd("XAUTOSAVE_SCENE"), Cmd("XWTM", "2"), Cmd("XAUTOSAVE_SCENE"), Cmd("XWTM", "2"),
                "{\"function\":\"MSTD\",\"msgidx\":7,\"argument\":[\"SEL\",\"0\",\"\",\"甲,L_END\"]}",
                "*L_END", Cmd("XEOS"))));
            // BOTH lets the XAUTOSAVE_SCENE points write autosaves, which are counted below.
            w.Game.penv.options.AutoSaveMode = Options.OP_AUTO_SAVE_MODE.BOTH;
            w.Play("SC_R01");
            Assert.True(UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 600), w.Log.ToString());
            // Message 3 of script 1 is marked read, at the flat txtmsgs index script × MessageSpan
            // + message, here MessageSpan + 3. Message 4 was never shown.
            Assert.True(Qualalin.Adv2.Adv2.GetTxtmsgs(1, 3));
            Assert.True(w.Game.penv.txtmsgs.Get(MessageSpan + 3));
            Assert.False(Qualalin.Adv2.Adv2.GetTxtmsgs(1, 4));
            // Block 0 of script 1 is marked from the start, and block 1 only once the script moves
            // on.
            Assert.True(Qualalin.Adv2.Adv2.GetScrblks(1, 0));
            Assert.False(Qualalin.Adv2.Adv2.GetScrblks(1, 1));
            int saves = w.Game.ndat.playenv.autoSaveIndex;

            // Advancing runs GON to L2, skipping L1, and then two autosave points, each followed
            // by a two-second wait, before the choice; hence the 900-frame budget.
            Input.HostPressKey(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.Branch, 900), w.Log.ToString());
            Assert.True(Qualalin.Adv2.Adv2.GetScrblks(1, 1));
            Assert.False(Qualalin.Adv2.Adv2.GetScrblks(1, 2));
            Assert.True(w.Game.penv.scrblks.Get(BlockSpan + 1));
            // The two XAUTOSAVE_SCENE commands raise autoSaveIndex by two, while the block mark
            // only reaches block 1, at flat index BlockSpan + 1.
            Assert.Equal(saves + 2, w.Game.ndat.playenv.autoSaveIndex);
            // The run ends waiting at the MSTD choice.
            Assert.Equal(("MSTD", "SEL"), (w.Game.gbal.adv2.scriptInf.function, w.Game.gbal.adv2.scriptInf.value));
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        [Fact]
        public void GodrJumpsOnlyWhenTheCharacterHoldsTheAskedTrustRank()
        {
            // Trust is ID_B 8, ID_A 5 and ID_C 3. ID_A ranks second, so the first GODR jumps past
            // M1. ID_C is lowest, so the second jumps past M2. ID_B ranks first rather than
            // second, so the third falls through and sets M3.
            var w = Run(Script(
                Cmd("XABL", "ID_A", "5"), Cmd("XABL", "ID_B", "8"), Cmd("XABL", "ID_C", "3"),
                Cmd("GODR", "TYPE_ALL", "ID_A", "_2ND", "1", "L1"), Cmd("FSG", "GF_M1"),
                "*L1", Cmd("GODR", "TYPE_ALL", "ID_C", "_LOW", "1", "L2"), Cmd("FSG", "GF_M2"),
                "*L2", Cmd("GODR", "TYPE_ALL", "ID_B", "_2ND", "1", "L3"), Cmd("FSG", "GF_M3"),
                "*L3", Cmd("XEOS")), w => Characters(w, "ID_A", "ID_B", "ID_C"));

            Assert.Equal(new[] { "GF_M3" }, Marks.Where(m => Flag(w, m)));
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }

        // The look-ahead runs inside a frame, so the run goes on a worker: a frozen look-ahead fails the wait
        // instead of holding the test run.
        [Fact]
        public void AJumpNotTakenBetweenTwoMessagesDoesNotFreezeTheLookAhead()
        {
            var w = Build().Rows("SC", "SC_R01").Rows("GF", new[] { "GF_A" }.Concat(Marks).ToArray());
            WriteScripts(("SC_R01", Script(Mess(0, "A", "一"), Cmd("GSG", "GF_A", "L1"), Cmd("FSG", "GF_M1"),
                Mess(1, "A", "二"), Cmd("XWAI"), "*L1", Cmd("XEOS"))));
            w.Play("SC_R01");
            // The worker is bounded at twenty seconds of real time; if the frame loop hangs, Wait
            // returns false and the assertion fails.
            var run = System.Threading.Tasks.Task.Run(() => UnityHost.RunUntil(() => w.MessText == "二" && w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 600));
            Assert.True(run.Wait(20000) && run.Result, w.MessText + w.Log);
            // GF_M1 set shows the untaken jump fell through to the next command.
            Assert.True(Flag(w, "GF_M1"));
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }
}
}
