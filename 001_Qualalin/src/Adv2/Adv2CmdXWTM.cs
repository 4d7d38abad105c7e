/*
 * Waits for the number of seconds in the first argument. Pre reads the time and marks the command
 * as a coroutine only when the time is positive. CoRun counts it down by frame time and resets it
 * to 0.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;
    using static Qualalin.Adv.AdvScript;

    public class Adv2CmdXWTM : Adv2CmdBase
    {
        private float waittime;

        public Adv2CmdXWTM() : base(true, Adv2CmdBase.RunType.Enumerator, Adv2CmdBase.RunType.Void)
        {
        }

        public override System.Collections.IEnumerator CoRun()
        {
            while ((this.waittime -= Time.deltaTime) > 0f)
            {
                yield return null;
            }
            this.waittime = 0f;
        }

        /// <summary>
        /// Example: "0" sets isCoroutine to false, so base Pre returns Void. A positive time
        /// returns Enumerator, even while message skipping.
        /// </summary>
        public override Adv2CmdBase.RunType Pre(Data.Message cMsg)
        {
            this.waittime = Adv2CommandBase.GetTime(cMsg.argument[0], 0f);
            this.isCoroutine = (this.waittime > 0f);
            return base.Pre(cMsg);
        }
    }
}
