/*
 * Hides the message window and then the name window. CoRun waits for a 0.2 fade-out of the message
 * window, while Run turns it off at once. Pre returns Void instead of Enumerator while message
 * skipping.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class Adv2CmdXMOF : Adv2CmdBase
    {
        public Adv2CmdXMOF() : base(true, Adv2CmdBase.RunType.Void, Adv2CmdBase.RunType.Void)
        {
        }

        public override System.Collections.IEnumerator CoRun()
        {
            Adv2Enum.ExecType execType = this.engine.ExecType;
            yield return this.engine.uiWindow.MessWindow.CoOff(0.2f);
            this.engine.uiWindow.NameWindow.OnFlag = false;
        }

        public override void Run()
        {
            this.engine.uiWindow.MessWindow.Off();
            this.engine.uiWindow.NameWindow.OnFlag = false;
        }
    }
}
