/*
 * Waits, checking once per frame, until adventure audio stops playing, and ends early once the
 * message-skip flag is set. All adventure audio is stopped afterwards, so a skipped wait cuts the
 * sound off.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;
    using Qualalin.Util;

    public class Adv2CmdXWXA : Adv2CmdBase
    {
        public Adv2CmdXWXA() : base(true, Adv2CmdBase.RunType.Void, Adv2CmdBase.RunType.Void)
        {
        }

        public override System.Collections.IEnumerator CoRun()
        {
            bool isPlaying;
            do
            {
                isPlaying = SoundUtil.AdvIsPlaying();
                if (this.engine.Input.MsgSkipFlag)
                {
                    isPlaying = false;
                }
                if (isPlaying)
                {
                    yield return null;
                }
            }
            while (isPlaying);
            SoundUtil.AdvStopAll();
        }
    }
}
