using System;
using System.Collections.Generic;
using System.Linq;
using Qualalin.Game;
using Qualalin.Tests.Adv2;
using UnityEngine;
using EventData = Qualalin.Game.AppGameDataEventTbl.Data;

namespace Qualalin.Tests.Adv2Visual
{
    /// <summary>The story tables of the game data (events, chapter progress, epilogues, talks) as the test's own
    /// rows, and the managers Process switches between, kept in its set-active list as the Main scene keeps them.</summary>
    sealed class StoryRig
    {
        public ScenarioWorld W;
        public AppGameData Data;
        public readonly List<EventData> Events = new List<EventData>();
        public readonly List<AppGameDataTalkTbl.Data> Talks = new List<AppGameDataTalkTbl.Data>();

        public static StoryRig Build()
        {
            var r = new StoryRig();
            r.W = VisualRig.Build();
            var data = r.Data = r.W.Game.appGameData;
            var go = data.gameObject;
            data.eventTbl = go.AddComponent<AppGameDataEventTbl>();
            ScenarioWorld.Set(data.eventTbl, "datas", r.Events);
            data.proceedChap = go.AddComponent<AppGameDataChapProg>();
            ScenarioWorld.Set(data.proceedChap, "datas", Enumerable.Range(0, (int)PrjAssign.Chaprun.MAX + 1).Select(Chap).ToList());
            data.proceedEplog = go.AddComponent<AppGameDataChapEplg>();
            ScenarioWorld.Set(data.proceedEplog, "datas", Enumerable.Range(0, 10).Select(i => new AppGameDataChapProg.Data(PrjAssign.Chapter.CHAP_ED, PrjAssign.Year.MEI6, (PrjAssign.Month)i)).ToList());
            data.talkTbl = go.AddComponent<AppGameDataTalkTbl>();
            ScenarioWorld.Set(data.talkTbl, "datas", r.Talks);
            data.statusCid = go.AddComponent<AppGameDataStatusCid>();
            ScenarioWorld.Set(data.statusCid, "datas", Enumerable.Range(0, AppGameDataTalkTbl.TALK_TBL_TALK_MAX).Select(i => (PrjAssign.idCHR)i).ToList());

            var proceedGo = ScenarioWorld.Inactive("ProceedMgr");
            r.W.Process.setActiveMgrList.Add(proceedGo.AddComponent<ProceedMgr>());
            foreach (var name in new[] { "TalkMgr", "NameMgr", "InitMgr" })
            {
                var mgr = ScenarioWorld.Inactive(name).AddComponent<ManagerBase>();
                mgr.TransitFlag = false;
                r.W.Process.setActiveMgrList.Add(mgr);
            }
            return r;
        }

        /// <summary>Chapter progress row: CHAP_nn_mm is chapter nn in month mm; the steps after the last chapter are the ending.</summary>
        static AppGameDataChapProg.Data Chap(int run)
        {
            string name = ((PrjAssign.Chaprun)run).ToString();
            var chapter = name.Length == 10 && name.StartsWith("CHAP_") ? (PrjAssign.Chapter)int.Parse(name.Substring(5, 2))
                : run > (int)PrjAssign.Chaprun.CHAP_21_09 ? PrjAssign.Chapter.CHAP_ED : PrjAssign.Chapter.START;
            var month = name.Length == 10 ? (PrjAssign.Month)int.Parse(name.Substring(8, 2)) : PrjAssign.Month.NONE;
            return new AppGameDataChapProg.Data(chapter, PrjAssign.Year.GEN1, month);
        }

        /// <summary>An event row that fires at the given step: for anyone with no conditions, or for a character
        /// whose first trust is at least 0.</summary>
        public void Event(string script, PrjAssign.Chaprun at, PrjAssign.idCHR chr = PrjAssign.idCHR.NON)
        {
            var e = new EventData { scrpt = script, scidx = UsrDef.IntParse("SC", script), chrid = chr };
            e.chapruns.AddRange(new[] { at + 1, PrjAssign.Chaprun.MAX, PrjAssign.Chaprun.MAX, PrjAssign.Chaprun.MAX });
            e.trusts.AddRange(Enumerable.Repeat(-1, 10));
            if (chr != PrjAssign.idCHR.NON) e.trusts[0] = 0;
            e.flags.AddRange(Enumerable.Repeat("fNO", 12));
            Events.Add(e);
        }

        /// <summary>A talk row for the step, with the given status slots able to talk.</summary>
        public void Talk(PrjAssign.Chaprun run, params int[] slots)
        {
            var t = new AppGameDataTalkTbl.Data { chaprun = run, scrpt = "SC_TALK" };
            t.bgno.Add("BG_001");
            t.talk.AddRange(Enumerable.Range(0, AppGameDataTalkTbl.TALK_TBL_TALK_MAX).Select(i => slots.Contains(i) ? 0 : -1));
            Talks.Add(t);
        }

        /// <summary>Writes the scripts, each showing its own name as its one message.</summary>
        public void Scripts(params string[] names)
        {
            W.Rows("SC", names);
            ScenarioWorld.WriteScripts(names.Select(n => (n, VisualRig.Script(("XMESS", new[] { n }), ("XWAI", new string[0]), ("XEOS", new string[0])))).ToArray());
        }

        public PrjNote Note { get { return W.Game.gbal.note; } }
    }
}
