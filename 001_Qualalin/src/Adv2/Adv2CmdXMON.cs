/*
 * Shows the message window. CoRun waits for a 0.2 fade-in, while Run turns it on at once. Unlike
 * XMOF, the name window is left as it is.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class Adv2CmdXMON : Adv2CmdBase
    {
        public Adv2CmdXMON() : base(true, Adv2CmdBase.RunType.Void, Adv2CmdBase.RunType.Void)
        {
        }

        public override System.Collections.IEnumerator CoRun()
        {
            Adv2Enum.ExecType execType = this.engine.ExecType;
            yield return this.engine.uiWindow.MessWindow.CoOn(0.2f);
        }

        public override void Run()
        {
            this.engine.uiWindow.MessWindow.On();
        }
    }
}
