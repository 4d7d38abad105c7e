/*
 * Jumps to the label in argument[2] when the talk count stored for the character in argument[0]
 * exactly equals the integer in argument[1]; a higher or lower count, or an unparsable argument,
 * returns without jumping.
 */
namespace Qualalin.Adv2
{
    using Game;
    using static Qualalin.Game.PrjAssign;

    public class Adv2CmdGTALKCNT : Adv2CmdBase
    {
        public override void Run()
        {
            //引数整合
            if (!System.Enum.TryParse(msg.argument[0].Replace("ID_", ""), out idCHR eIdChr))
            {
                return;
            }
            if (!int.TryParse(msg.argument[1], out int iCnt))
            {
                return;
            }

            if (SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.GetStatusTalkCnt(eIdChr) == iCnt)
            {
                engine.Command.NextLabel(msg.argument[2]);
            }
        }
    }
}
