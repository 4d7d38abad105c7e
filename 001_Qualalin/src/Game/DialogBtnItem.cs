/*
 * Drives one choice button in a dialog. SetParams fills in the label and the two callbacks and
 * wires up the click. ChangeStyle switches between the selected and unselected look, and hovering
 * passes itemId to the owning dialogBase through ChangeButton. A click counts only while
 * dialogBase.isClosing is false: it plays a sound, writes itemId into dialogBase, sets isClosing
 * and hands gotoCallback to closeCallback, so every button sharing that dialog ignores clicks
 * after that.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Qualalin.Util;

namespace Qualalin.Game
{
    /// <summary>
    /// ダイアログの選択ボタン管理クラス.
    /// </summary>
    public class DialogBtnItem : MonoBehaviour, IPointerEnterHandler
    {
        //呼び出しもと.
        public int itemId;
        public DialogBase dialogBase;

        public GameObject btnObj;      //自分のボタン.
        public Text btnText;        //ボタンの文字.
        public Action<Action> closeCallback;

        [SerializeField] private Color activeFontColor;//オン状態の文字色.
        [SerializeField] private Color nonActiveFontColor;//オフ状態の文字色.
        [SerializeField] private GameObject activeObj;//オン状態.
        [SerializeField] private GameObject nonActiveObj;//オフ状態.

        /// <summary>
        /// Starts as an empty action, so the field holds something callable before SetParams runs.
        /// </summary>
        public Action gotoCallback = () => { };

        public bool SetParams(string szBtnStr, Action<Action> closeCallback, Action gotoCallback)
        {
            btnText.text = szBtnStr;
            this.closeCallback = closeCallback;
            this.gotoCallback = gotoCallback;

            // An empty or null label hides the button and returns false, which tells the caller
            // the slot is unused. Only a shown button gets the click listener.
            if (!string.IsNullOrEmpty(szBtnStr))
            {
                btnObj.SetActive(true);
                btnObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnClicked();
                });
                return true;
            }
            else
            {
                btnObj.SetActive(false);
                return false;
            }
        }

        /// <summary>
        /// activeObj and nonActiveObj are optional and are skipped when unset, but the text color
        /// is switched in both branches.
        /// </summary>
        public void ChangeStyle(bool bSelect)
        {
            if (bSelect)
            {
                if(activeObj != null)
                {
                    activeObj.SetActive(true);
                }
                if(nonActiveObj != null)
                {
                    nonActiveObj.SetActive(false);
                }
                btnText.color = activeFontColor;
            }
            else
            {
                if (activeObj != null)
                {
                    activeObj.SetActive(false);
                }
                if (nonActiveObj != null)
                {
                    nonActiveObj.SetActive(true);
                }
                btnText.color = nonActiveFontColor;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            dialogBase.ChangeButton(itemId, true);
        }
        

        /// <summary>アクションで指定されたコールバックで閉じる.</summary>
        public void ClickedClose()
        {
            // isClosing is set before closeCallback runs, so a second click during the close is
            // rejected by OnClicked.
            dialogBase.isClosing = true;
            // closeCallback receives gotoCallback instead of it being called here, which leaves it
            // to the dialog's close code to decide when, or whether, it runs.
            closeCallback(gotoCallback);
        }

        /// <summary>ボタンが押された終了.</summary>
        public void OnClicked()
        {
            if (dialogBase.isClosing == false)
            {
                SoundUtil.Sse.Play("SSE_000");
                dialogBase.itemId = itemId;
                ClickedClose();
            }
        }
    }
}
