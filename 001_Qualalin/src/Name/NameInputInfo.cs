/*
 * Describes one name input field on the name entry screen: its kind, header, cursor anchor and
 * length limit. Init loads the text and sets the content type and limit for the current language,
 * and OnValueChanged strips spaces and raises stat. NameMgrBase reads stat to tell whether an
 * Escape press belongs to an edit in progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Qualalin.Name
{
  public class NameInputInfo : MonoBehaviour
  {
    [SerializeField]
    NameMgrBase mgrbase;    //!<NameMgrのbaseで含まれているものを参照する

    public GameObject selectedObj;          //!<InputField の入ったRectTransformのGameObject
    public NameMgrBase.InputType InputType; //!<どんな種類か？
    public string headerStr;                //!<フィールドの上に表示する名前
    public NameInputField inputField;       //!<InputFieldそのもの
    public RectTransform cursorParent;      //!<カーソルが行く可能性のあるRectTransform
    public int maxlen;                      //!<入力欄の最大数
    [NaughtyAttributes.ReadOnly]
    public bool stat;                       //!<入力した時にtrueになる

    //!< 最大入力文字数を返す
    public virtual int GetMaxLen()
    {
      var penv = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.penv;
      switch (penv.options.LanguageMode)
      {
        case Qualalin.Game.Language.Mode.En:
          {
            // English allows twice the stored length, so a maxlen of 6 becomes 12.
            return maxlen * 2;
          }

        case Qualalin.Game.Language.Mode.Jp:
        case Qualalin.Game.Language.Mode.Tw:
        default:
          {
            return maxlen;
          }
      }

    }

    public virtual void Init(string szTest)
    {
      if (inputField == null)
        return;

      inputField.text = szTest;

      var penv = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.penv;
      switch (penv.options.LanguageMode)
      {
        case Qualalin.Game.Language.Mode.En:
          // English input is limited to alphanumerics; the other languages accept standard text.
          inputField.contentType = InputField.ContentType.Alphanumeric;
          break;

        case Qualalin.Game.Language.Mode.Tw:
          inputField.contentType = InputField.ContentType.Standard;
          break;

        case Qualalin.Game.Language.Mode.Jp:
        default:
          inputField.contentType = InputField.ContentType.Standard;
          break;
      }
      inputField.characterLimit = GetMaxLen();
      stat = false;
    }

    public void OnEndEdit(NameInputInfo cInfo)
    {
      // When Escape is pressed this frame, the edit ends without clearing stat, so the manager's
      // Escape check skips its dialog.
      if (Input.GetKeyDown(KeyCode.Escape))
        return;

      stat = false;
    }

    public void OnValueChanged(NameInputInfo cInfo)
    {
      // Removes both the half-width space and the ideographic full-width space.
      cInfo.inputField.text = cInfo.inputField.text.Replace(" ", "").Replace("　", "");

      stat = true;
    }
  }
}
