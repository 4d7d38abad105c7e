/*
 * Ends the script: Exit reports true, and Run stores the engine's current script index in the
 * persistent script2 record.
 */
namespace Qualalin.Adv2
{
    using UnityEngine;
    using Qualalin.Game;

    public class Adv2CmdXEOS : Adv2CmdBase
    {
        public override bool Exit() => 
            true;

        public override void Run()
        {
            Adv2Enum.ExecType execType = this.engine.ExecType;
            SingletonMonoBehaviour<QualalinGame>.Instance.penv.script2.Set(this.engine.ScriptIndx);
        }
    }
}
