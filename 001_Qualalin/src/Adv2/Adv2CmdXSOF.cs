/*
 * Disables message skipping in the script environment and also clears the current skip flag.
 */
namespace Qualalin.Adv2
{
    using UnityEngine;
    using Qualalin.Game;

    public class Adv2CmdXSOF : Adv2CmdBase
    {
        public override void Run()
        {
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptEnv.msgSkipEnable = false;
            this.engine.Input.SetMsgSkip(false);
        }
    }
}
