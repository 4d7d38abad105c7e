/*
 * Jumps to the label in argument[2] when the main character stored for the chapter in argument[0]
 * equals the character in argument[1]; on any failed check it returns without jumping.
 */
namespace Qualalin.Adv2
{
    using Game;
    using static Qualalin.Game.PrjAssign;

    public class Adv2CmdGMAINID : Adv2CmdBase
    {
        public override void Run()
        {
            //引数整合
            if (!System.Enum.TryParse(msg.argument[0].Replace("Chapter.", ""), out Chapter eChapter))
            {
                return;
            }
            if (!System.Enum.TryParse(msg.argument[1].Replace("ID_", ""), out idCHR eIdChr))
            {
                return;
            }

            // Bounds the index into maincid, so a chapter value of 21 or -1 returns here.
            if (((int)eChapter < 0) || ((int)eChapter > 20))
            {
                return;
            }
            if (SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.maincid[(int)eChapter] == eIdChr)
            {
                engine.Command.NextLabel(msg.argument[2]);
            }
        }
    }
}
