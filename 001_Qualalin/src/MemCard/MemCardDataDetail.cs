/*
 * Fills the detail panel for one save note. SetData either shows the no-data object through
 * InitData, or writes the slot number, names, chapter, year and month, progress text, a chapter
 * progress slider and per-slot trust icons, all read from the note and the game's language tables.
 * The display language is read from the game's options on each call, so the panel follows the
 * current setting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;

namespace Qualalin.MemCard
{
  public class MemCardDataDetail : MonoBehaviour
  {
    [SerializeField]
    private MemCardMgrBase mgr;

    //============================================

    [Header("data")]
    [SerializeField]
    private GameObject dataObj;
    [SerializeField]
    private Text dataText; //save data X/10

    [SerializeField]
    private Text datanoText; //スロット

    [SerializeField]
    private Text lnameText; //性
    [SerializeField]
    private Text fnameText; //名
    [SerializeField]
    private Text chapText; //章
    [SerializeField]
    private Text yearMonthText; //jp 年 月: eng year, month
    [SerializeField]
    private Text progText; //読み進めている所

    [SerializeField]
    private Image routeImg;

    [SerializeField]
    private List<Image> trustImgs;
    [SerializeField]
    private List<Sprite> charaSprt;
    [SerializeField]
    private List<Sprite> trustSprt;

    [SerializeField]
    private Color trustActiveColor;
    [SerializeField]
    private Color trustNoEndColor;

    [SerializeField]
    private Slider progSlider;

    //============================================
    [Header("nodata")]
    [SerializeField]
    private GameObject nodataObj;

    //============================================
    public void InitData(bool bNoData = false)
    {
      dataObj.SetActive(false);

      datanoText.text = "";
      lnameText.text = "";
      fnameText.text = "";
      chapText.text = "";
      yearMonthText.text = "";
      progText.text = "";

      routeImg.sprite = null;
      routeImg.gameObject.SetActive(false);

      for (int i = 0, max = trustImgs.Count; i < max; i++)
      {
        trustImgs[i].gameObject.SetActive(false);
        trustImgs[i].sprite = null;
      }

      nodataObj.SetActive(bNoData);
    }

    /// <summary>
    /// A note whose saveYear is zero or less counts as empty and gets only the no-data view.
    /// </summary>
    public void SetData(int iNo, PrjNote note)
    {
      if (note.saveYear <= 0)
      {
        InitData(true);
        return;
      }

      dataObj.SetActive(true);
      nodataObj.SetActive(false);

      // Turns the zero-based slot into a two-digit label, so 0 becomes "01".
      datanoText.text = (iNo + 1).ToString("00");

      var penv = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.penv;
      switch (penv.options.LanguageMode)
      {
        // English puts the note's fname in the first name field and lname in the second, which
        // mirrors the swap NameMgrBase makes when it stores the names.
        case Qualalin.Game.Language.Mode.En:
          {
            lnameText.text = note.fname;
            fnameText.text = note.lname;
          }
          break;

        case Qualalin.Game.Language.Mode.Jp:
        case Qualalin.Game.Language.Mode.Tw:
        default:
          {
            lnameText.text = note.lname;
            fnameText.text = note.fname;
          }
          break;
      }

      chapText.text = (SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.languages.chapter.GetWord((int)note.chapter));

      // Year and month are looked up only within these index ranges; a year outside leaves the
      // text empty, and a month outside leaves the year text alone.
      if (0 <= (int)note.year && (int)note.year < 13)
      {

        yearMonthText.text = (SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.languages.year.GetWord((int)note.year));

        if (0 <= (int)note.month && (int)note.month < 18)
        {
          switch (penv.options.LanguageMode)
          {
            case Qualalin.Game.Language.Mode.En:
              {
                // English gives "month, year"; the other languages append the month after a space.
                yearMonthText.text = (SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.languages.month.GetWord((int)note.month) + ", " + yearMonthText.text);
              }
              break;

            case Qualalin.Game.Language.Mode.Jp:
            case Qualalin.Game.Language.Mode.Tw:
            default:
              {
                yearMonthText.text = yearMonthText.text + " " + (SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.languages.month.GetWord((int)note.month));
              }
              break;
          }
        }
      }

      // Progress text takes the first match: talk mode, then the epilogue, then a script index
      // inside the table, and otherwise it is left empty.
      if (note.loadmode == Process.Mode.Talk)
      {
        progText.text = mgr.LanguageGetWord("会話選択");
      }
      else if (note.chaprun == PrjAssign.Chaprun.CHAP_EPILOG)
      {
        progText.text = mgr.LanguageGetWord("終章");
      }
      else if (-1 < note.scrptIndex && note.scrptIndex < UsrDef.FILE_MAX_SCR)
      {
        progText.text = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.languages.saveProg.GetWord(note.scrptIndex);

        // The conversation entry is compared in all three languages, so the talk character's word
        // is appended whichever language the table returns.
        if (progText.text == "会話" || progText.text == "Conversation" || progText.text == "對話")
        {
          progText.text = progText.text + mgr.LanguageGetWord(note.talkcid.ToString());
        }
      }
      else
      {
        //RTが歯抜けなのでそうなると空文字
        progText.text = "";
      }


      //プロットゅ進行度
      switch (note.chapter)
      {
        case PrjAssign.Chapter.START:
          //TSは特殊枠
          progSlider.minValue = 0;
          progSlider.maxValue = 2;
          // The start chapter uses a 0..2 scale: run 0 or CHAP_00_00 shows 1, CHAP_00_01 shows 2,
          // and anything else shows 0.
          if (((int)note.chaprun == 0) || (PrjAssign.Chaprun.CHAP_00_00 == note.chaprun))
          {
            progSlider.value = 1;
          }
          else if (note.chaprun == PrjAssign.Chaprun.CHAP_00_01)
          {
            progSlider.value = 2;
          }
          else
          {
            progSlider.value = 0;
          }
          break;

        //1-1
        case PrjAssign.Chapter.CHAP_21:
          progSlider.minValue = 0;
          progSlider.maxValue = 1;
          progSlider.value = 1;
          break;

        case PrjAssign.Chapter.CHAP_13:
          progSlider.minValue = 0;
          progSlider.maxValue = 7;
          if (1 <= (int)note.chaprun && (int)note.chaprun <= 232)
          {
            // Reads the two characters at index 8 of the enum name; if they are 09, the 9 is
            // reduced by 4 to 5 and the slider shows 6 of 7. int.Parse throws if those characters
            // are not digits.
            int nCharanum = int.Parse(note.chaprun.ToString().Substring(8, 2));
            if (nCharanum >= 8)
            {
              nCharanum -= 4;
            }
            progSlider.value = (nCharanum + 1);
          }
          else
          {
            progSlider.value = progSlider.maxValue;
          }
          break;

        //Epに入るので
        case PrjAssign.Chapter.CHAP_ED:
          progSlider.minValue = 0;
          progSlider.maxValue = 1;
          progSlider.value = 1;
          break;

        //1-2以降
        default:
          progSlider.minValue = 0;
          progSlider.maxValue = 11;
          if (1 <= (int)note.chaprun && (int)note.chaprun <= 232)
          {
            // Uses the same name parsing without the reduction, so characters 03 show 4 of 11;
            // runs outside 1..232 fill the slider.
            progSlider.value = (int.Parse(note.chaprun.ToString().Substring(8, 2)) + 1);
          }
          else
          {
            progSlider.value = progSlider.maxValue;
          }
          break;
      }

      if (note.trustSum > 0)
      {
        int chara = 0;

        // Five trust slots are read, so trustImgs and note.trustUpper need at least five entries,
        // and trustSprt must cover every stored value.
        for (int i = 0; i < 5; i++)
        {
          if (note.trustUpper[i] >= 1)
          {
            trustImgs[i].sprite = trustSprt[note.trustUpper[i]];

            // Tests the bit numbered by the slot's value in note.version, so a value of 3 checks
            // 8; a clear bit marks the slot as active and counts it.
            if ((note.version & (0x00000001 << note.trustUpper[i])) == 0)
            {
              //クリアしていないとき色を変える
              trustImgs[i].color = trustActiveColor;
              chara++;
            }
            else
            {
              trustImgs[i].color = trustNoEndColor;
            }
            trustImgs[i].gameObject.SetActive(true);
          }
          else
          {
            trustImgs[i].sprite = trustSprt[0];
            trustImgs[i].gameObject.SetActive(true);
          }

        }

        // The route portrait appears only when at least one slot is active, and it always uses the
        // first slot's value.
        if (chara > 0)
        {
          int routeNum = note.trustUpper[0];
          routeImg.sprite = charaSprt[routeNum];
          routeImg.gameObject.SetActive(true);
        }
        else
        {
          //なにもやってないやつ
          routeImg.sprite = null;
          routeImg.gameObject.SetActive(false);
        }
      }
      else
      {
        for (int i = 0; i < 5; i++)
        {
          trustImgs[i].sprite = trustSprt[0];
          trustImgs[i].gameObject.SetActive(true);
        }

        //なにもやってないやつ
        routeImg.sprite = null;
        routeImg.gameObject.SetActive(false);

      }
    }
  }
}
