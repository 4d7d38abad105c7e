/*
 * Combines a wait and a clear using the XWAI and XCLR entries of the engine's command list. CoRun
 * waits through XWAI's coroutine and Run calls XWAI's Run; both then call XCLR's Proc.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class Adv2CmdXWCR : Adv2CmdBase
    {
        public Adv2CmdXWCR() : base(true, Adv2CmdBase.RunType.Void, Adv2CmdBase.RunType.Void)
        {
        }

        public override System.Collections.IEnumerator CoRun()
        {
            Adv2Enum.ExecType execType = this.engine.ExecType;
            yield return this.engine.Command.CmdLst["XWAI"].CoRun();
            this.engine.Command.CmdLst["XCLR"].Proc();
        }

        public override void Run()
        {
            Adv2Enum.ExecType execType = this.engine.ExecType;
            this.engine.Command.CmdLst["XWAI"].Run();
            this.engine.Command.CmdLst["XCLR"].Proc();
        }
    }
}
