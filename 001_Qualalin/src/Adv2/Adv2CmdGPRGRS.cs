/*
 * Jumps to the label in argument[1] when gbal.note.chaprun equals the Chaprun named by
 * argument[0]; an unparsable name returns without jumping.
 */
namespace Qualalin.Adv2
{
    using Game;
    using static Qualalin.Game.PrjAssign;

    public class Adv2CmdGPRGRS : Adv2CmdBase
    {
        public override void Run()
        {
            if (!System.Enum.TryParse(msg.argument[0].Replace("Chaprun.", ""), out Chaprun eChaprun))
            {
                return;
            }
            if (SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun == eChaprun)
            {
                engine.Command.NextLabel(msg.argument[1]);
            }
        }
    }
}
