/*
 * Waits for a button press. CoRun switches input to CmdWait and polls once per frame until
 * IsClickedBtnWait reports a click in that state. It then stops all adventure audio, resets input
 * to None, hides the next icon and clears the dictionary. Run does the same cleanup without
 * waiting and leaves the next icon alone. XWCR calls both methods.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;
    using Qualalin.Util;

    public class Adv2CmdXWAI : Adv2CmdBase
    {
        public Adv2CmdXWAI() : base(true, Adv2CmdBase.RunType.Void, Adv2CmdBase.RunType.Void)
        {
        }

        public override void Run()
        {
            SoundUtil.AdvStopAll();
            this.engine.Input.ChangeState(Adv2Input.State.None);
            this.engine.Mgr.SetDictionary(null);
        }

        public override System.Collections.IEnumerator CoRun()
        {
            Adv2Enum.ExecType execType = this.engine.ExecType;
            this.engine.Input.ChangeState(Adv2Input.State.CmdWait);
            while (!this.engine.Input.IsClickedBtnWait(true, Adv2Input.State.CmdWait))
            {
                yield return null;
            }
            SoundUtil.AdvStopAll();
            this.engine.Input.ChangeState(Adv2Input.State.None);
            this.engine.Mgr.SetNextIcon(false);
            this.engine.Mgr.SetDictionary(null);
            yield return null;
        }
    }
}
