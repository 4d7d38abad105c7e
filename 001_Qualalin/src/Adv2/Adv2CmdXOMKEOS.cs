/*
 * Ends the script only when the script environment's next mode is OmkEve; Run does nothing beyond
 * the base.
 */
namespace Qualalin.Adv2
{
    using UnityEngine;
    using Qualalin.Game;

    public class Adv2CmdXOMKEOS : Adv2CmdBase
    {
        private bool Check() => 
            (SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptEnv.nextMode == Process.Mode.OmkEve);

        public override bool Exit() => 
            this.Check();
    }
}
