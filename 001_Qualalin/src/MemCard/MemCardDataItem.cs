/*
 * Draws one save slot entry in the list. Init forwards to the base and, for the selected entry,
 * also fills the detail panel, while DrawData shows either the empty marker or the player name
 * with the save date and time in a language-dependent order.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Common;
using Qualalin.Game;

namespace Qualalin.MemCard
{
  /// <summary>
  /// 1枚のセーブデータのSave画面ページ内UI
  /// </summary>
  public class MemCardDataItem : MemCardDataItemBase
  {
    [SerializeField]
    private MemCardDataDetail dataDetail;

    public override void Init(int iSlt, int iNo, PrjNote cPrjNote, MemCardDataBase.SelectState eSelect)
    {
      base.Init(iSlt, iNo, cPrjNote, eSelect);

      if (eSelect == MemCardDataBase.SelectState.Select)
      {
        dataDetail.SetData(iNo, cPrjNote);
      }
    }

    public override void DrawData(PrjNote cPrjNote)
    {
      // Here a slot counts as empty by its playtime, whereas the detail panel checks saveYear.
      if (cPrjNote.playtime <= 0)
      {
        noDataTxt.gameObject.SetActive(true);
        onDataObj.SetActive(false);
      }
      else
      {
        var penv = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.penv;
        switch (penv.options.LanguageMode)
        {
          case Qualalin.Game.Language.Mode.En:
            {
              titleTxt.text = cPrjNote.fname + " " + cPrjNote.lname;
              // English uses day/month/year with the given name first; the other languages use
              // year/month/day and join the names without a space. D2 pads 5 to "05".
              nameTxt.text = cPrjNote.saveDay.ToString("D2") + "/" + cPrjNote.saveMonth.ToString("D2") + "/" + cPrjNote.saveYear.ToString("D4");
            }
            break;

          case Qualalin.Game.Language.Mode.Jp:
          case Qualalin.Game.Language.Mode.Tw:
          default:
            {
              titleTxt.text = cPrjNote.lname + cPrjNote.fname;
              nameTxt.text = cPrjNote.saveYear.ToString("D4") + "/" + cPrjNote.saveMonth.ToString("D2") + "/" + cPrjNote.saveDay.ToString("D2");
            }
            break;
        }
        timeTxt.text = cPrjNote.saveHour.ToString("D2") + ":" + cPrjNote.saveMinute.ToString("D2");

        noDataTxt.gameObject.SetActive(false);
        onDataObj.SetActive(true);
      }
    }
  }
}
