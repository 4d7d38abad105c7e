/*
 * Re-enables message skipping in the script environment, without turning the current skip flag
 * back on.
 */
namespace Qualalin.Adv2
{
    using UnityEngine;
    using Qualalin.Game;

    public class Adv2CmdXSON : Adv2CmdBase
    {
        public override void Run()
        {
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptEnv.msgSkipEnable = true;
        }
    }
}
