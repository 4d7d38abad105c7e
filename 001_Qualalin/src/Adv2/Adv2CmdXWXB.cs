/*
 * Like XWXA, waits for adventure audio to finish, but a click also ends the wait. Input is
 * switched to BtnWait first so IsClickedBtnWait checks that state, and it is reset to None after
 * the loop. All adventure audio is then stopped. If nothing is playing, the loop ends without
 * yielding.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;
    using Qualalin.Util;

    public class Adv2CmdXWXB : Adv2CmdBase
    {
        public Adv2CmdXWXB() : base(true, Adv2CmdBase.RunType.Void, Adv2CmdBase.RunType.Void)
        {
        }

        public override System.Collections.IEnumerator CoRun()
        {
            bool isPlaying;
            this.engine.Input.ChangeState(Adv2Input.State.BtnWait);
            do
            {
                isPlaying = SoundUtil.AdvIsPlaying();
                if (this.engine.Input.IsClickedBtnWait(true, Adv2Input.State.BtnWait))
                {
                    isPlaying = false;
                }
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
            this.engine.Input.ChangeState(Adv2Input.State.None);
            SoundUtil.AdvStopAll();
        }
    }
}
