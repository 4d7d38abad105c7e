/*
 * Runs a branch choice as a coroutine, and does nothing if Branch.Pre rejects the message.
 * Otherwise it records script info and autosaves. It then shows the message window, waits out any
 * fade, and waits for Branch.Run to finish. The chosen text in Jp, En and Tw, plus the original
 * message's other fields, goes into a reused message that is passed to the backlog. The choice
 * index is stored per script and branch, execution jumps to the chosen label, and the branch is
 * re-initialized.
 */
namespace Qualalin.Adv2
{
    using System.Collections;
    using UnityEngine;
    using static Qualalin.Adv.AdvScript;
    using Qualalin.Game;
    using Qualalin.Util;

    public class Adv2CmdMSTD : Adv2CmdBase
    {
        /// <summary>
        /// Forwarded to Branch.Run; Adv2CmdMRND sets it to true.
        /// </summary>
        protected bool isRandom;
        private Data.Message tmpmsg;

        /// <summary>
        /// Pre returns Enumerator even while message skipping, so the choice coroutine still runs.
        /// Each argument list of tmpmsg gets one slot so index 0 can be assigned in CoRun.
        /// </summary>
        public Adv2CmdMSTD() : base(true, Adv2CmdBase.RunType.Enumerator, Adv2CmdBase.RunType.Enumerator)
        {
            this.tmpmsg = new Data.Message();
            this.tmpmsg.argument.Add("");
            this.tmpmsg.argument_en.Add("");
            this.tmpmsg.argument_tw.Add("");
        }

        public override System.Collections.IEnumerator CoRun()
        {
            Adv2Enum.ExecType execType = base.engine.ExecType;
            base.engine.uiBranch.SetSystemSe("SSE_008", "SSE_004", "SSE_001", "SSE_004");
            if (base.engine.Branch.Pre(base.msg))
            {
                SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptInf.Set(base.msg.function, base.msg.argument[0]);
                yield return base.engine.Command.CoAutoSave(Options.OP_AUTO_SAVE_MODE.BRANCH);
                base.engine.uiWindow.MessWindow.On();
                if (SingletonMonoBehaviour<Fade>.Instance.IsFading)
                {
                    yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOff(null);
                }
                yield return base.engine.Branch.Run(this.isRandom);
                // Label and index are read before Branch.Init is called at the end.
                string label = base.engine.Branch.SelectedLabel();
                int selectedIdx = base.engine.Branch.SelectedLblIdx();
                this.tmpmsg.function = base.msg.function;
                this.tmpmsg.argument[0] = base.engine.Branch.SelectedText(Language.Mode.Jp);
                this.tmpmsg.argument_en[0] = base.engine.Branch.SelectedText(Language.Mode.En);
                this.tmpmsg.argument_tw[0] = base.engine.Branch.SelectedText(Language.Mode.Tw);
                this.tmpmsg.name = base.msg.name;
                this.tmpmsg.msgidx = base.msg.msgidx;
                this.tmpmsg.voice = base.msg.voice;
                this.tmpmsg.vid = base.msg.vid;
                this.tmpmsg.value = base.msg.value;
                this.tmpmsg.said = base.msg.said;
                base.engine.Backlog.SetData(this.tmpmsg);
                SingletonMonoBehaviour<QualalinGame>.Instance.penv.branchs.Set(base.engine.ScriptName, base.engine.Branch.BranchIndx, selectedIdx);
                base.engine.Command.NextLabel(label);
                base.engine.Branch.Init();
            }
        }
    }
}
