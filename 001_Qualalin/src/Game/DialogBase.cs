/*
 * Runs one modal dialog: it sets a message and up to three buttons, plays Open and Close animator
 * triggers, and turns controller input into focus moves, confirm and cancel. CmnDialog creates the
 * instance and advances CoShown, which stores text and callbacks, takes over the Joycon input name
 * and waits for OpenAnimationEnd. Start sizes the message and focuses the default button.
 * CloseCallback starts a coroutine on CmnDialog that unregisters the name, restores the saved
 * input name once no dialogs remain and calls the callback, while CloseAnimationEnd destroys the
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Qualalin.Lib;
using Qualalin.Util;

namespace Qualalin.Game
{
    public class DialogBase : MonoBehaviour
    {
        [SerializeField]
        protected GameObject baseObj;
        [SerializeField]
        protected GameObject wndObj;
        [SerializeField]
        protected GameObject msgObj;
        [SerializeField]
        protected GameObject btnObj;
        /// <summary>
        /// Button slots in display order; SetButton fills them from index 0, and itemMax counts how
        /// many were set.
        /// </summary>
        [SerializeField]
        protected List<DialogBtnItem> btnItm;
        [SerializeField]
        protected List<Sprite> btnSpr;
        [SerializeField]
        protected Animator animator;
        [SerializeField]
        protected LayoutElement msgTextLE;

        // クローズ時のコールバック
        [SerializeField]
        protected Action closeCallback;
        /// <summary>
        /// Seconds that CoCloseCallback waits before triggering the Close animation.
        /// </summary>
        [SerializeField]
        protected float waittime;

        [SerializeField]
        protected bool  itemLayoutVertical;
        /// <summary>
        /// Number of buttons actually set. 0 means a message-only dialog with no button area and no
        /// input handling.
        /// </summary>
        [SerializeField]
        protected int   itemMax;
		/// <summary>
		/// Index of the focused button; the direction keys move it with wraparound and X confirms
		/// it.
		/// </summary>
		public int      itemId;

        public enum DefualtButton
        {
            No,
            Yes,
        }
        /// <summary>
        /// Start reads this to pick the initial focus, then sets it back to No.
        /// </summary>
        public DefualtButton defaultButton = DefualtButton.No;

        [SerializeField]
        protected uint jc_key_dec;
        [SerializeField]
        protected uint jc_key_inc;
        /// <summary>
        /// Set true by CoShown and false by OpenAnimationEnd; CoShown waits on it.
        /// </summary>
        [SerializeField]
        protected bool is_anim_open;
        /// <summary>
        /// While true, Update clears the input name so no further presses are handled.
        /// </summary>
        public bool isClosing;

        /// <summary>
        /// The message area never shrinks below 480 by 128, and SetMsgObjSize clamps it to 1664 by
        /// 824.
        /// </summary>
        public const int DIALOG_MSGTXT_MIN_W    = 480;
        public const int DIALOG_MSGTXT_MIN_H    = 128;
        
        public const int DIALOG_MSGTXT_PREFERRED_W      = 1664;
        public const int DIALOG_MSGTXT_PREFERRED_H      = 824;

        public const int DIALOG_BTNOBJ1_W       = 240;
        public const int DIALOG_BTNOBJ2_W       = 500;
        public const int DIALOG_BTNOBJ3_W       = 760;
        public const int DIALOG_BTNOBJ_H        = 64;
        
        public virtual void Awake()
        {
            msgTextLE.minWidth = DIALOG_MSGTXT_MIN_W;
            msgTextLE.minHeight = DIALOG_MSGTXT_MIN_H;
        }

        public virtual IEnumerator Start()
        {            
            SetMsgObjSize();

            // itemMax is read only after this one-frame wait; it stays 0 until the SetButton calls
            // in CoShown have run.
            yield return null;
            

            if (itemMax == 0)
            {
                btnObj.SetActive( false );
                
                // メッセージエリア下端をパディングサイズに合わせる
                VerticalLayoutGroup verticalLayoutGroup = msgObj.transform.parent.GetComponent<VerticalLayoutGroup>();
                // Without buttons, the bottom padding copies the top padding, so the window ends
                // the same distance below the message as above it.
                verticalLayoutGroup.padding.bottom      = verticalLayoutGroup.padding.top;
            }
            else
            {
                // No focuses the last button and Yes the first; a YesNo dialog with itemMax 2
                // starts on index 1 unless Yes was requested.
                ChangeButton( (defaultButton == DefualtButton.No)?(itemMax-1):(0), false );
            }
            
            defaultButton = DefualtButton.No;
            
            if (itemMax > 0)
            {
                // Horizontal layouts move focus with left and right, vertical ones with up and
                // down.
                jc_key_dec = (itemLayoutVertical == false) ? (uint)Joycon.Pow.LEFT : (uint)Joycon.Pow.UP;
                jc_key_inc = (itemLayoutVertical == false) ? (uint)Joycon.Pow.RIGHT : (uint)Joycon.Pow.DOWN;
            }
            else
            {
                jc_key_dec = 0;
                jc_key_inc = 0;
            }
            
            yield return new WaitForFixedUpdate();
            isClosing = false;
        }

        public virtual void Update()
        {
            // IsBusy is false for an empty dialogName, so this gate only applies while the exit
            // dialog is registered.
            if( CmnDialog.IsBusy( SingletonMonoBehaviour<ExitConfirmManager>.Instance.dialogName ) && gameObject.name != SingletonMonoBehaviour<ExitConfirmManager>.Instance.dialogName )
            {
                // 終了確認ダイアログ中は他のダイアログを操作できないようにする
                return;
            }
            
            // isInput is true while this dialog handles input, and it is set back to false on the
            // paths that finish or drop input below.
            SingletonMonoBehaviour<ExitConfirmManager>.Instance.isInput = true;
            
            if (itemMax == 0)
            {
                return;
            }
        
            Joycon.InputName = isClosing ? "" : "DialogBase";
        
            if (Joycon.InputName != "DialogBase") {
                SingletonMonoBehaviour<ExitConfirmManager>.Instance.isInput = false;
                return; }
        
            // X confirms the focused button, whose ClickedClose was given CloseCallback by
            // SetButton; B cancels through CloseCallback with the stored closeCallback.
            if (Joycon.Button.GetTrigger(0, (uint) Joycon.Pow.X))
            {
                if (itemId < itemMax)
                {
                    isClosing = true;
                    btnItm[itemId].ClickedClose();

                    // SE再生
                    SoundUtil.Sse.Play("SSE_000");
                }
            }
            else if (Joycon.Button.GetTrigger(0, (uint) Joycon.Pow.B))
            {
                isClosing = true;
                CloseCallback(closeCallback);

                // SE再生
                SoundUtil.Sse.Play("SSE_002");
            }
            else
            {
                if( itemMax > 1 && Joycon.Button.GetTrigger(0, jc_key_dec))
                {
                    // Focus wraps at both ends: with itemMax 3, moving back from 0 lands on 2, and
                    // moving forward from 2 lands on 0.
                    if( --itemId < 0)
                    {
                        itemId = (itemMax - 1);
                    }

                    // SE再生
                    SoundUtil.Sse.Play("SSE_004");

                    ChangeButton(itemId);
                }
                else if( itemMax > 1 && Joycon.Button.GetTrigger(0, jc_key_inc))
                {
                    if( ++itemId >= itemMax)
                    {
                        itemId = 0;
                    }

                    // SE再生
                    SoundUtil.Sse.Play("SSE_004");

                    ChangeButton(itemId);
                }
            }
        
            SingletonMonoBehaviour<ExitConfirmManager>.Instance.isInput = false;
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        void OnApplicationPause(bool pause)
        {
        }

        /// <summary>
        /// Measures the text's preferred size and clamps it to 1664 by 824. Only the width is also
        /// written to the LayoutElement, so a 2000 by 300 text gets preferredWidth 1664 and a size
        /// of 1664 by 300.
        /// </summary>
        void SetMsgObjSize()
        {
            Text msgText = msgObj.GetComponentInChildren<Text>();
            float PreferredW =  msgText.preferredWidth;
            float PreferredH = msgText.preferredHeight;

            // 横幅のデフォルトサイズを取得して、リサイズ
            if (msgText.preferredWidth > DIALOG_MSGTXT_PREFERRED_W)
            {
                msgTextLE.preferredWidth = DIALOG_MSGTXT_PREFERRED_W;
                PreferredW = DIALOG_MSGTXT_PREFERRED_W;
            }
            if (msgText.preferredHeight > DIALOG_MSGTXT_PREFERRED_H)
            {
                PreferredH = DIALOG_MSGTXT_PREFERRED_H;
            }
            // GetComponentInChildren checks msgObj itself first, so a UI msgObj is resized itself
            // rather than its text child.
            msgObj.GetComponentInChildren<RectTransform>().sizeDelta = new Vector2(PreferredW, PreferredH);
        }

        /// <summary>
        /// Skips indexes past the slot list and stops once every slot is counted. itemMax grows
        /// only when SetParams reports success, and each button receives CloseCallback for closing.
        /// </summary>
        private void SetButton(int iIndex, string szBtnStr = "", System.Action callback = null)
        {
            if (iIndex >= btnItm.Count)
            {
                return;
            }
        
            if (itemMax >= btnItm.Count) { return; }
            
            if (btnItm[iIndex].SetParams(szBtnStr, CloseCallback, callback))
            {
                itemMax++;
            }
        }

        /// <summary>
        /// Restyles only the first itemMax slots, highlighting iId. Refocusing the current button
        /// plays no sound, and Start passes false to stay silent.
        /// </summary>
        public virtual void ChangeButton(int iId, bool bSePlay = true)
        {
            if (iId >= btnItm.Count)
            {
                return;
            }

            if (iId == itemId)
            {
                bSePlay = false;
            }
            
            itemId = iId;

            for (int i = 0; i < itemMax; i++)
            {
                btnItm[i].ChangeStyle(i == iId);
            }

            if (bSePlay)
            {
                SoundUtil.Sse.Play("SSE_004");
            }
        }

        /// <summary>
        /// The body runs only when enumerated, so the text, buttons and close callback are set on
        /// the first step; it then waits for the open animation.
        /// </summary>
        public virtual IEnumerator CoShown(string szMsg, string szBtnStr0, string szBtnStr1, string szBtnStr2, Action callback0, Action callback1, Action callback2, Action closeCallback)
        {
            msgObj.GetComponentInChildren<Text>().text = szMsg;

            SetButton(0, szBtnStr0, callback0);
            SetButton(1, szBtnStr1, callback1);
            SetButton(2, szBtnStr2, callback2);

            this.closeCallback = closeCallback;

            is_anim_open = true;

            yield return CoShown();
        }
        
        public virtual IEnumerator CoShown()
        {
            // Clears any UI selection and blocks touch until OpenAnimationEnd re-enables it.
            EventSystem.current?.SetSelectedGameObject(null);
            TouchRejecter.Instance.Touch(false);
            
            // The previous input name is saved only when switching from another name, so stacked
            // dialogs keep the name from before the first dialog. Message-only dialogs do not take
            // over input.
            if (Joycon.ValidName != "DialogBase")
            {
                SingletonMonoBehaviour<QualalinGame>.Instance.oldJoyconValidName = Joycon.ValidName;
                
                if (itemMax > 0)
                {
                    Joycon.ValidName = "DialogBase";
                }
            }
            
            Joycon.enabled = false;

            yield return CoPreOpen();

            animator.SetTrigger("Open");

            // Holds the caller until OpenAnimationEnd clears the flag.
            while (is_anim_open) { yield return null; }
        }

		/// <summary>
		/// Hook for subclasses to do work before the Open trigger; the base version just waits one
		/// frame.
		/// </summary>
		protected virtual IEnumerator CoPreOpen()
		{
			yield return null;
		}
		
        public virtual void CloseCallback(Action callback)
        {
            TouchRejecter.Instance.Touch(false);            
            Joycon.enabled = false;

            // The coroutine runs on the CmnDialog object, so it keeps going after
            // CloseAnimationEnd destroys this dialog.
            GameObject.Find("CmnDialog").GetComponent<CmnDialog>().StartCoroutine(CoCloseCallback(waittime, callback));
        }

        public virtual IEnumerator CoCloseCallback(float fWaitTime, Action callback)
        {
            // The name is captured first because the object may be destroyed during the waits.
            string name = gameObject.name;
            
            yield return new WaitForSeconds(fWaitTime);
            
            animator.SetTrigger("Close");
            
            // Waits for the length of the state that layer 0 is in right after the trigger is set.
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

            SingletonMonoBehaviour<CmnDialog>.Instance.DecreaseCount(name);

            // The input name saved in CoShown is restored only when no registered dialogs remain.
            if (SingletonMonoBehaviour<CmnDialog>.Instance.GetCount() == 0)
            {
                Joycon.ValidName = SingletonMonoBehaviour<QualalinGame>.Instance.oldJoyconValidName;
            }

            callback.Call();
        }

        public virtual void IdleAnimationStart()
        {
            
        }
        
        public virtual void IdleAnimationEnd()
        {
        }
        
        public virtual void OpenAnimationStart()
        {
        }
        
        /// <summary>
        /// Ends the open phase: touch and controller input come back and the wait in CoShown ends.
        /// </summary>
        public virtual void OpenAnimationEnd()
        {
            TouchRejecter.Instance.Touch(true);            
            Joycon.enabled = true;
            is_anim_open = false;
        }
        
        public virtual void CloseAnimationStart()
        {

        }
        
        public virtual void CloseAnimationEnd()
        {
            Destroy(gameObject);
        }
    }
}
