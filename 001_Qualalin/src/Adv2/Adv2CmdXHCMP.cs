/*
 * Script command whose Run is empty, so executing it changes nothing.
 */
namespace Qualalin.Adv2
{
    using UnityEngine;
    using Game;

    public class Adv2CmdXHCMP : Adv2CmdBase
    {
        public override void Run()
        {
        }
    }
}
