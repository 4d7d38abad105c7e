/*
 * Waits for the camera play named by the first argument, polling its state once per frame. A name
 * containing "_OFF" keeps waiting through state 2. If the name has no identifier, or the
 * identifier is 0, the coroutine ends at once. When scene skipping, Run deletes the state stored
 * for the matching XCAMERAPLAY_BEG.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;
    using Qualalin.Game;

    public class Adv2CmdXCAMERAPLAY_WAI : Adv2CmdBase
    {
        /// <summary>
        /// Pre returns Enumerator both normally and while message skipping, so the wait also runs
        /// during message skip.
        /// </summary>
        public Adv2CmdXCAMERAPLAY_WAI() : base(true, Adv2CmdBase.RunType.Enumerator, Adv2CmdBase.RunType.Void)
        {
        }

        public override System.Collections.IEnumerator CoRun()
        {
            uint waitid = 0;
            string str = this.msg.argument[0];
            // For "CAM_OFF", offflag is true and state 2 does not end the wait; for "CAM" it does.
            bool offflag = str.IndexOf("_OFF") >= 0;
            bool waitflag = true;
            if (InstanceMonoBehaviour<CameraPlaySystem>.Instance.GetIdentifier(str, out waitid) && (waitid > 0))
            {
                while (waitflag)
                {
                    int state = 0;
                    // Trace of the states: 0 and 1 yield one frame and poll again. 2 ends the
                    // wait, or yields again when offflag is set. 3 deletes the state and ends. Any
                    // other value ends. If GetState fails, the loop also ends.
                    if (InstanceMonoBehaviour<CameraPlaySystem>.Instance.GetState(waitid, out state))
                    {
                        if (state != 0)
                        {
                            if (state != 1)
                            {
                                if (state == 2)
                                {
                                    if (offflag)
                                    {
                                        yield return null;
                                        continue;
                                    }
                                    waitflag = false;
                                    continue;
                                }
                                if (state == 3)
                                {
                                    InstanceMonoBehaviour<CameraPlaySystem>.Instance.DeleteState(waitid);
                                    waitflag = false;
                                    continue;
                                }
                                waitflag = false;
                                continue;
                            }
                        }
                        yield return null;
                        continue;
                    }
                    waitflag = false;
                }
            }
        }

        public override void Run()
        {
            if (base.IsSceneSkipping())
            {
                // Looks up the identifier recorded by XCAMERAPLAY_BEG for this argument and
                // deletes its state.
                uint identifier = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.GetIdentifier("XCAMERAPLAY_BEG", this.msg.argument[0]);
                InstanceMonoBehaviour<CameraPlaySystem>.Instance.DeleteState(identifier);
            }
            base.Run();
        }
    }
}
