/*
 * Runs two inline JSON scripts end to end, from Process through the Adv2 manager, and checks the
 * command registry. The first script plays music and shows a substituted line with a voice. It
 * then offers a choice whose jump sets a flag and XLOADs the second script. The second script
 * tests that flag with XIF and ends. The registry test compares the engine's command table with a
 * fixed name list and checks each entry's class and engine link.
 */
using System.Linq;
using UnityEngine;
using Qualalin.Adv2;
using Qualalin.Lib;
using Xunit;

namespace Qualalin.Tests.Adv2
{
    public class ScenarioEngineTests : HostTest
    {
        /// <summary>
        /// Label lines are 0-based indexes into message. L_STAY is the XMESS at index 4 and L_GO is
        /// the FSG at index 6, so taking the first option skips the stay branch and its XEOS.
        /// </summary>
        const string First = @"{""label"":[{""name"":""L_STAY"",""line"":4},{""name"":""L_GO"",""line"":6}],""message"":[
            {""function"":""SBGM"",""argument"":[""BGM_01""]},
            {""function"":""XMESS"",""name"":""XLNAME"",""msgidx"":0,""voice"":""KON_0001"",""vid"":""VID_KON"",""argument"":[""%XFNAME%、行こう""]},
            {""function"":""XWAI""},
            {""function"":""MSTD"",""msgidx"":1,""argument"":[""SEL01"",""0"","""",""行く,L_GO"",""残る,L_STAY""]},
            {""function"":""XMESS"",""name"":""A"",""msgidx"":2,""argument"":[""残った""]},
            {""function"":""XEOS""},
            {""function"":""FSG"",""argument"":[""GF_WENT""]},
            {""function"":""XLOAD"",""argument"":[""SC_T02"",""""]}]}";
        /// <summary>
        /// XIF block 0 tests GF_WENT. With the flag set only the first XMESS runs, and XELSE and
        /// XENDIF close the block by the same id 0.
        /// </summary>
        const string Second = @"{""label"":[],""message"":[
            {""function"":""XIF"",""argument"":[""0"",""C_GF(GF_WENT)"",""C_EQU"",""1"",""END""]},
            {""function"":""XMESS"",""name"":""B"",""msgidx"":0,""argument"":[""行った""]},
            {""function"":""XELSE"",""argument"":[""0""]},
            {""function"":""XMESS"",""name"":""B"",""msgidx"":1,""argument"":[""行かなかった""]},
            {""function"":""XENDIF"",""argument"":[""0""]},
            {""function"":""XWAI""},
            {""function"":""XEOS""}]}";

        static void Press(KeyCode key) { Input.HostPressKey(key); UnityHost.RunFrames(2); }

        /// <summary>Process transits to Adv2, the manager starts the engine on gbal.adv2's script, and the
        /// script's message, choice, flag, XLOAD and XIF lines run to XEOS.</summary>
        [Fact]
        public void ScenarioRunsFromProcessThroughChoiceAndSecondScriptToItsEnd()
        {
            ScenarioWorld.WriteSounds(60000, "BGM_01", "KON_0001");
            // Row order gives the indexes: SC_T02 is script 1 and GF_WENT is flag 1.
            var w = ScenarioWorld.Build().Rows("SC", "SC_T01", "SC_T02").Rows("GF", "GF_X", "GF_WENT").Rows("VID", "VID_KON").Rows("BGM", "BGM_01");
            ScenarioWorld.WriteScripts(("SC_T01", First), ("SC_T02", Second));
            w.Play("SC_T01");

            Assert.True(UnityHost.RunUntil(() => w.MessText == "鈴花、行こう" && w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 600), w.MessText + w.Log);
            Assert.Equal("桜庭", w.NameText);
            Assert.Equal("KON_0001", w.Playing(AdxcsPlayer.SourceType.VOI));
            Assert.Equal("BGM_01", w.Playing(AdxcsPlayer.SourceType.BGM));

            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.Branch, 600), "state " + w.Engine.Input.GetState() + w.Log);
            Assert.Equal(new[] { "行く", "残る" }, w.UiBranch.GetComponentsInChildren<Adv2UiBranchItem>().Select(i => i.GetComponentInChildren<UnityEngine.UI.Text>().text));
            // Two presses take the first item, which leads to L_GO.
            Press(KeyCode.Return);
            Press(KeyCode.Return);

            Assert.True(UnityHost.RunUntil(() => w.MessText == "行った", 600), w.MessText + w.Log);
            // branchs records that item 0 of branch 0 in SC_T01 was taken.
            Assert.True(w.Game.penv.branchs.Get("SC_T01", 0, 0));
            Assert.True(w.Game.gbal.gflag.Get(1));
            Assert.Equal("SC_T02", w.Engine.ScriptName);

            Assert.True(UnityHost.RunUntil(() => w.Engine.Input.GetState() == Adv2Input.State.CmdWait, 600));
            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => w.Engine.EngineEnumerator == null, 600), w.Log.ToString());
            // script2 marks scripts that reached XEOS. SC_T02 did; SC_T01 was left through XLOAD
            // and stays unmarked.
            Assert.True(w.Game.penv.script2.Get(1));
            Assert.False(w.Game.penv.script2.Get(0));
            Assert.True(w.Log.Length == 0, w.Log.ToString());
        }
    
        /// <summary>
        /// Both sides are sorted, so order is free, but the table must hold exactly these names,
        /// with none extra and none missing.
        /// </summary>
        const string Registered = "XEOS XOMKEOS XBTNWAI XWAI XCLR XWCR XWTM XWXA XWXB XMSGN XMESS MSTD MRND XMON XMOF XSON XSOF XSTR XLOAD "
            + "XAUTOSAVE_SCENE XBGTEXT XDGST XCCTER XABL GABL CABL GODR GTRSID XPLACE XCMNT XIF XELSEIF XELSE XENDIF XFADE "
            + "XLCYDRAW XPATIEX XPATI XPAKU XSOB XSOE XLSB XLSE XBOB XBOE XBOBL XBOEL XEMOTE_SET XEMOTE_RUN XEMOTE_WAI "
            + "XSPEFFECT SBGM SNSE SESE SMEM XHERO GON GSG GNG GSS GNS PGF PSF GSH GNH FSS FSG FCS FCG GRND GPERND XTWEEN "
            + "XTWEEN_WAIT XTWEEN_SET_APOS XTWEEN_SET_RGBA XEOB XEOE XCAMERAPLAY_BEG XCAMERAPLAY_WAI XSPD_STT XSPD_END XCERA "
            + "XNCPT XCTAK XHEND XHCMP GMAINID GTALKID GPRGRS GTALKCNT XSLASH XCHAPINTRO";

        /// <summary>The engine's registry (Adv2Command over Adv2CommandBase) holds each command under its
        /// script name, as an instance of the class named after it, wired to the engine.</summary>
        [Fact]
        public void RegistryHoldsEveryCommandUnderItsScriptName()
        {
            var w = ScenarioWorld.Build();
            var lst = w.Engine.Command.CmdLst;
            Assert.Equal(Registered.Split(' ').OrderBy(n => n), lst.Keys.OrderBy(n => n));
            foreach (var pair in lst)
            {
                // Each command's class is named Adv2Cmd plus its script name, and its engine field
                // points back to the engine that built the table.
                Assert.Equal("Adv2Cmd" + pair.Key, pair.Value.GetType().Name);
                Assert.Same(w.Engine, ScenarioWorld.Get(pair.Value, "engine"));
            }
        }
}
}
