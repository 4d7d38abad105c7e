/*
 * Runs the name entry screen as a mode sequence. ModeIni loads the default names and puts the
 * cursor on the family name field, and ModeRun shows a start dialog, then polls each frame while
 * runningStat is Busy. The loop moves the cursor to follow the UI selection and turns Escape into
 * a return-to-title or reset-to-defaults dialog, while the finish button's dialog stores the names
 * and sets Goto. The dialogs' callbacks all share runningStat, and ModeExt turns Back into
 * backMode and anything else into gotoMode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Assertions;
using Qualalin.Game;
using DG.Tweening;
using Qualalin.Common;
using Qualalin.Util;
using NaughtyAttributes;
using Qualalin.Switch;

namespace Qualalin.Name
{
  public class NameMgrBase : ManagerBase
  {
    /// <summary>
    /// The integer values index infos, so the inspector list must keep this order, with LName at 0
    /// and FName at 1.
    /// </summary>
    public enum InputType
    {
      LName,
      FName,
      MySlf,
      Finish,

    }

    /// <summary>
    /// None before the loop starts, Busy while it runs, and Back or Goto to leave it.
    /// </summary>
    protected enum RunningStat
    {
      None,
      Busy,
      Back,
      Goto,
    };


    [SerializeField]
    [Header("BaseMgr")]
    protected Process.Mode gotoMode;    //!< この画面が終わると行く場所

    [SerializeField]
    [InfoBox("Title以外を指定するとデフォ名に戻す処理をします。")]
    protected Process.Mode backMode;    //!< この画面から抜けると行く場所

    [SerializeField]
    private SoftwareKeyBoard swkbd;

    [SerializeField]
    protected List<NameInputInfo> infos;

    [SerializeField]
    protected GameObject cursorObj;
    [SerializeField]
    protected RectTransform finishcursorParent;

    //--

    // 今アクティブなinputField <必要だからいるんだよ！>
    [SerializeField]
    [ReadOnly]
    protected InputType inputCurrent;

    [SerializeField]
    [ReadOnly]
    protected RunningStat runningStat;

    [SerializeField]
    [ReadOnly]
    protected bool isTextInput;

    [SerializeField]
    protected bool swkbResult;


    protected override void Awake()
    {
      // Entries that are null or lack an input field are skipped.
      for (int i = 0, max = infos.Count; i < max; i++)
      {
        if (infos[i] != null && infos[i].inputField != null)
        {
          infos[i].inputField.enabled = true;
        }
      }
      base.Awake();
    }

    //!< 名前入力インターフェースの文言をセットする / maybe カーソル位置も調整する
    protected virtual void SetDefaultInputField()
    {
      // Each language gets its own default names, written into the family and given name fields
      // through Init, which also resets their stat.
      var penv = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.penv;
      switch (penv.options.LanguageMode)
      {
        case Qualalin.Game.Language.Mode.En:
          {
            infos[(int)InputType.LName].Init("Suzuka");
            infos[(int)InputType.FName].Init("Sakuraba");
          }
          break;

        case Qualalin.Game.Language.Mode.Tw:
          {
            infos[(int)InputType.LName].Init("櫻庭");
            infos[(int)InputType.FName].Init("鈴花");
          }
          break;

        case Qualalin.Game.Language.Mode.Jp:
        default:
          {
            infos[(int)InputType.LName].Init("桜庭");
            infos[(int)InputType.FName].Init("鈴花");
          }
          break;
      }

      // NOTE:名前とかの最初から入った後のテキストサイズがとても大きくなるバグがあり、
      // 文言を空文字にして一見ばれなくすることで対応していたが、見に行きたい時にカーソル位置が間違ってるのがばれていましたので対応しています。
      infos[(int)InputType.LName].selectedObj.GetComponent<FixInputFieldCaret>().FixInputFieldReset();
      infos[(int)InputType.FName].selectedObj.GetComponent<FixInputFieldCaret>().FixInputFieldReset();
    }

    protected virtual void SetNewName(string szFirstName, string szLastName)
    {
      // UnityのTextmeshProUGUIだとnullな文字がでてしまい、描画が量産されてしまいバグるため
      // 入力文からnullを削除する。
      if (infos[(int)InputType.FName].inputField.text.Contains("\0"))
      {
        // Null characters are removed from the fields themselves before reading, so the stored
        // names and the visible text match.
        infos[(int)InputType.FName].inputField.text = infos[(int)InputType.FName].inputField.text.Replace("\0", "");
      }
      if (infos[(int)InputType.LName].inputField.text.Contains("\0"))
      {
        infos[(int)InputType.LName].inputField.text = infos[(int)InputType.LName].inputField.text.Replace("\0", "");
      }

      var penv = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.penv;
      switch (penv.options.LanguageMode)
      {
        case Qualalin.Game.Language.Mode.En:
          {
            // In English the given name field goes to note.lname and the family name field to
            // note.fname; MemCardDataDetail swaps them back for display.
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.lname = infos[(int)InputType.FName].inputField.text;
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.fname = infos[(int)InputType.LName].inputField.text;
          }
          break;

        case Qualalin.Game.Language.Mode.Jp:
        case Qualalin.Game.Language.Mode.Tw:
        default:
          {
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.lname = infos[(int)InputType.LName].inputField.text;
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.fname = infos[(int)InputType.FName].inputField.text;
          }
          break;
      }
    }

    protected override System.Collections.IEnumerator ModeIni()
    {
      //今いる位置を更新
      SetDefaultInputField();

      //名前入力
      inputCurrent = InputType.LName;
      CursorSet(inputCurrent, false);
      isTextInput = false;

      runningStat = RunningStat.None;
      yield return base.ModeIni();
    }

    protected override System.Collections.IEnumerator ModeRun()
    {
      runmode = "run";

      {
        string dialog_name = "";
        // The dialog reports its name through this callback, and the loop below polls that name
        // until the dialog closes; both button actions do nothing.
        yield return CmnDialog.CoShown(x =>
          {
            dialog_name = x;
          },
            PrjDialog.Msg.NameStart,
            CmnDialog.ButtonType.Ok,
            () => { },
            () => { }
            );
        while (CmnDialog.IsBusy(dialog_name))
        {
          yield return null;
        }
      }

      runningStat = RunningStat.Busy;
      // Touch(true) is called on entering the loop and again after each dialog that leaves the
      // state Busy.
      TouchRejecter.Instance.Touch(true);

      inputCurrent = InputType.LName;
      CursorSet(inputCurrent, false);
      isTextInput = false;

      while (runningStat == RunningStat.Busy)
      {
        GameObject currobj = EventSystem.current.currentSelectedGameObject;
        NameInputInfo info = null;
        if (currobj != null)
        {
          // The selected UI object is matched to an entry by GameObject name, so the selectedObj
          // names must be unique across infos.
          info = infos.Find(x => x != null && x.selectedObj.name == currobj.name);
          if (info != null && info.InputType != inputCurrent)
          {
            inputCurrent = info.InputType;
            CursorSet(inputCurrent, true);
          }
        }

        //Escape Key検知
        if (Input.GetKeyUp(KeyCode.Escape))
        {
          // Escape opens a dialog only while the current field's stat is false, meaning no edit is
          // under way; stat is cleared afterwards either way, so the next Escape can open it.
          if (infos[(int)inputCurrent].stat == false)
          {
            if (backMode == Process.Mode.Title)
            {
              yield return CoDialogReturnTitle();
            }
            else
            {
              yield return CoDialogSetDefault();
            }

            //カーソルの位置が後に戻ってしまうので見たかった所にカーソルを戻す
            if (runningStat == RunningStat.Busy)
            {
              // Confirming the title dialog sets Back, so the cursor is restored only when the
              // screen stays open.
              CursorSet(inputCurrent, true);
            }
          }
          infos[(int)inputCurrent].stat = false;
        }

        yield return null;
      }

      yield return ModeFot();
    }

    protected override System.Collections.IEnumerator ModeFot()
    {
      yield return base.ModeFot();
    }

    protected override void ModeExt()
    {
      // Only Back leads to backMode; Goto, or any other value, leads to gotoMode.
      nextMode = (runningStat == RunningStat.Back) ? backMode : gotoMode;

      base.ModeExt();
    }

    //!< 確認ダイアログ作成
    protected System.Collections.IEnumerator CoDialogConfirm(string szMsg, System.Action okCallback, System.Action cancelCallback)
    {
      string dialog_name = "";
      // The cancel action is passed both for the No button and for the final callback slot.
      yield return CmnDialog.CoShown(x =>
        {
          dialog_name = x;
        },
        szMsg,
        CmnDialog.ButtonType.YesNo,
        okCallback,
        cancelCallback,
        cancelCallback);

      while (CmnDialog.IsBusy(dialog_name))
      {
        yield return null;
      }
    }

    //!< タイトル戻しのダイアログ作成
    protected System.Collections.IEnumerator CoDialogReturnTitle()
    {
      // Returns without a dialog unless backMode is Title, and also when a dialog is already open.
      if (backMode != Qualalin.Game.Process.Mode.Title)
      {
        yield break;
      }

      if (Qualalin.Game.CmnDialog.IsExist())
      {
        yield break;
      }

      yield return CoDialogConfirm(PrjDialog.Message(PrjDialog.Msg.NameReturnToTitle),
        //Yes
        () =>
        {
          runningStat = RunningStat.Back;
        },
        //No
        () =>
        {
          runningStat = RunningStat.Busy;
        }
      );
      if (runningStat == RunningStat.Busy)
      {
        TouchRejecter.Instance.Touch(true);
      }
    }

    //!< デフォルト名を使用しますか、のダイアログ作成
    protected System.Collections.IEnumerator CoDialogSetDefault()
    {
      if (CmnDialog.IsExist())
      {
        yield break;
      }

      yield return CoDialogConfirm(PrjDialog.Message(PrjDialog.Msg.NameSetDefault),
        //Yes
        () =>
        {
          // Yes reloads the defaults, which resets both names and their caret positions.
          SetDefaultInputField();
          runningStat = RunningStat.Busy;
        },
        //No
        () =>
        {
          runningStat = RunningStat.Busy;
        }
      );
      if (runningStat == RunningStat.Busy)
      {
        TouchRejecter.Instance.Touch(true);
      }
    }

    //!< テキスト入力が開始するまで待つ
    protected virtual System.Collections.IEnumerator NameInputText(InputType eInputType)
    {
      yield return null;

      // Returns after at least one frame, once GetTrigger(0, 1u) reports true.
      while (Lib.Joycon.Button.GetTrigger(0, 1u) == false)
      {
        yield return null;
      }
    }

    //!< カーソルを置く
    protected virtual void CursorSet(InputType eInputType, bool bActive = true)
    {
      // Takes the current type from the entry itself, then activates its field if there is one and
      // reparents the cursor under its anchor, shown.
      inputCurrent = infos[(int)eInputType].InputType;
      infos[(int)eInputType].inputField?.ActivateInputField();
      CursorSetParent(infos[(int)inputCurrent].cursorParent, true);
    }

    protected virtual void CursorSetParent(RectTransform rectTransform, bool bActive = true)
    {
      // Passing false keeps the cursor's local layout instead of its world position.
      cursorObj.transform.SetParent(rectTransform, false);
      cursorObj.SetActive(bActive);
    }

    public virtual void OnClickedFinishButton()
    {
      if (CmnDialog.IsExist())
      {
        return;
      }

      StartCoroutine(CoFinishButton());
    }

    protected virtual System.Collections.IEnumerator CoFinishButton()
    {
      // The confirm dialog appears only when both name fields are non-empty; otherwise the button
      // does nothing.
      if (infos[(int)InputType.LName].inputField.text != ""
        && infos[(int)InputType.FName].inputField.text != "")
      {
        // The placeholder is replaced by the family name, a space and the given name.
        var name = PrjDialog.Message(PrjDialog.Msg.NameConfirm)
        .Replace("%PLAYER_NAME%", infos[(int)InputType.LName].inputField.text + " " + infos[(int)InputType.FName].inputField.text);
        yield return CoDialogConfirm(name,
        //Yes
        () =>
        {
          // Goto ends ModeRun's loop on its next check; the names are stored and copied to penv
          // and rdev inside this Yes callback.
          runningStat = RunningStat.Goto;
          //名前入力画面終了
          SetNewName(infos[(int)InputType.FName].inputField.text, infos[(int)InputType.LName].inputField.text);

          // ここで画面をぶった切りたいのでgbalからpenv,rdevに移す
          SingletonMonoBehaviour<QualalinGame>.Instance.GbalNameToPenvAndRdev();
        },
        //No
        () =>
        {
          runningStat = RunningStat.Busy;
        });

        // On Yes the Touch(true) call is skipped because the screen is leaving.
        if (runningStat == RunningStat.Goto)
        {
          yield break;
        }
        TouchRejecter.Instance.Touch(true);
      }
    }
  }
}
