/*
 * Sets the talk status of the character named by argument[0], minus its "ID_" prefix, to
 * TalkSts.CBK; an unparsable name changes nothing.
 */
namespace Qualalin.Adv2
{
    using Game;
    using static Qualalin.Game.PrjAssign;

    public class Adv2CmdXCTAK : Adv2CmdBase
    {
        public override void Run()
        {
            if (!System.Enum.TryParse(msg.argument[0].Replace("ID_", ""), out idCHR eCharaID))
            {
                return;
            }

            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.SetStatusTalkSts(eCharaID, TalkSts.CBK);
        }
    }
}
