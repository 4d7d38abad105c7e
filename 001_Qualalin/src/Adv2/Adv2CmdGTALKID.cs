/*
 * Jumps to the label in argument[1] when gbal.note.talkcid holds the character named by
 * argument[0] with its "ID_" prefix removed; otherwise returns without jumping.
 */
namespace Qualalin.Adv2
{
    using Game;
    using static Qualalin.Game.PrjAssign;

    public class Adv2CmdGTALKID : Adv2CmdBase
    {
        public override void Run()
        {
            //引数整合
            if (!System.Enum.TryParse(msg.argument[0].Replace("ID_", ""), out idCHR eIdChr))
            {
                return;
            }

            if (SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.talkcid == eIdChr)
            {
                engine.Command.NextLabel(msg.argument[1]);
            }
        }
    }
}
