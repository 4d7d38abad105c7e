/*
 * Waits for the time given in the first argument, lets input cancel the wait early, then yields
 * one more frame. Because its skip run type is Void, Pre returns Void instead of Enumerator while
 * message skipping.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class Adv2CmdXBTNWAI : Adv2CmdBase
    {
        public Adv2CmdXBTNWAI() : base(true, Adv2CmdBase.RunType.Void, Adv2CmdBase.RunType.Void)
        {
        }

        public override void Run()
        {
            base.Run();
        }

        public override System.Collections.IEnumerator CoRun()
        {
            Adv2Enum.ExecType execType = this.engine.ExecType;
            float waitTime = Adv2CommandBase.GetTime(this.msg.argument[0], 0f);
            yield return this.engine.Input.CoTimeWaitWithCancel(waitTime);
            yield return null;
        }
    }
}
