/*
 * Shows the year and month through the "XCera" UI object, holding them for WAIT_TIME seconds
 * between FADE_TIME fades. Valid arguments are also stored in gbal.note and drawn with the current
 * chapter; if either fails to parse or is NONE or MAX, nothing is stored and the draw uses
 * Chapter.CHAP_ED.
 */
namespace Qualalin.Adv2
{
    using Game;
    using static Qualalin.Game.PrjAssign;

    public class Adv2CmdXCERA : Adv2CmdBase
    {
        // 時間系の定義
        const float FADE_TIME = 0.25f;       // 年月表示のフェードインアウトの時間
        const float WAIT_TIME = 3.00f;       // 表示し続ける時間

        public override void Run()
        {
            // bErr stays true only while both arguments are valid, and each failed check below
            // sets it false; a failed TryParse leaves the enum at its default value, which is
            // still compared with NONE and MAX.
            var bErr = true;

            // 年の指定
            if (!(System.Enum.TryParse<Year>(msg.argument[0].Replace("YEAR_", ""), out var eYEAR)))
            {
                bErr = false;
            }
            if (eYEAR == Year.NONE || eYEAR == Year.MAX)
            {
                bErr = false;
            }

            // 月の指定
            if (!(System.Enum.TryParse<Month>(msg.argument[1].Replace("MONTH_", ""), out var eMONTH)))
            {
                bErr = false;
            }
            if (eMONTH == Month.NONE || eMONTH == Month.MAX)
            {
                bErr = false;
            }

            var cUiXCera = engine.Mgr.GetOnObjClass<Adv2UiXCera>("XCera");
            if (cUiXCera == null)
            {
                return;
            }

            if (!bErr)
            {
                // 未設定状態＝アガートラムサイドでの読み込みの場合は前提データを出力しない
                cUiXCera.Draw(Chapter.CHAP_ED, eYEAR, eMONTH, FADE_TIME, WAIT_TIME);
                return;
            }
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.year  = eYEAR;
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.month = eMONTH;
            cUiXCera.Draw(SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.chapter, eYEAR, eMONTH, FADE_TIME, WAIT_TIME);
        }
    }
}
