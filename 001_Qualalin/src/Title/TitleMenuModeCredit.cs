/*
 * Shows the credit dialog with a single OK button, takes its name from the callback, and waits
 * each frame until that dialog is no longer busy.
 */
using System.Collections;

using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Title
{
    public class TitleMenuModeCredit : TitleMenuModeBase
    {
        public override IEnumerator CoRun()
        {
            string szDlgName = "";
            yield return CmnDialog.CoShown( ( x ) => { szDlgName = x; }, PrjDialog.Msg.Credit, CmnDialog.ButtonType.Ok );
            while ( CmnDialog.IsBusy( szDlgName ) )
            {
                yield return null;
            }
        }
    }

}
