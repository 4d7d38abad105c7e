/*
 * Sets the current chapter and Chaprun from argument[0]: after "eCHPT_" is removed, "CHAP_<x>"
 * must parse as a Chapter and "CHAP_<x>_00" as a Chaprun, or nothing changes.
 */
namespace Qualalin.Adv2
{
    using Game;
    using static Qualalin.Game.PrjAssign;

    public class Adv2CmdXNCPT : Adv2CmdBase
    {
        public override void Run()
        {
            if (!System.Enum.TryParse("CHAP_" + msg.argument[0].Replace("eCHPT_", "") + "_00", out Chaprun eChaprun))
            {
                return;
            }
            if (!System.Enum.TryParse("CHAP_" + msg.argument[0].Replace("eCHPT_", ""), out Chapter eChapter))
            {
                return;
            }

            //要素誤差のマジカルお片付け
            var ePrevC = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter;
            // Values up to 221 are shifted down by one and higher values stay; then only 2 to 235
            // are stored, so 100 is stored as 99, 1 becomes 0 and is dropped, and 236 is dropped.
            if ((int)eChaprun <= 221)
            {
                eChaprun = eChaprun - 1;
            }
            if ((2 <= (int)eChaprun) && ((int)eChaprun <= 235))
            {
                SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaprun = eChaprun;
                SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter = eChapter;

                // 切り替わった時はｔａｌｋ終了フラグクリア
                if (ePrevC != SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter)
                {
                    SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chaptt_flg = false;
                    SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.ClsStatusTalkSts(true);
                }
            }
        }
    }
}
