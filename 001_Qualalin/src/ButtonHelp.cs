/*
 * Turns on-screen help button events into a one-shot request that a polling loop reads once per
 * frame. UI events feed OnClickedHelp for clicks and OnPointerDown and OnPointerUp for held
 * presses, each parsing a GameObject name into Type. GetHelpTypeAndRightClicked returns a pending
 * click once and then clears it; otherwise it returns a mouse right-click as Back, or else the
 * held type for as long as the pointer stays down. The ButtonInteractable setter and
 * SetInteractable toggle the listed buttons, indexed by Type value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;
using Qualalin.Lib;

namespace Qualalin
{
    public class ButtonHelp : MonoBehaviour
    {
        [System.Serializable]
        public enum Type
        {
            None = -1,

            Temp1 = 0,
            Temp2,
            Apply,
            Back,

            Rsv0,
            Rsv1,
            Rsv2,
            Rsv3,
            Rsv4,
            Rsv5,
            Rsv6,
            Rsv7,
            Rsv8,
            Rsv9,

            /// <summary>
            /// Aliases reuse the reserved slots: SwitchPage and Menu both equal Rsv0 (4), and the
            /// entries after Menu count on from it, so QSave is 5 and TalkSkip is 13.
            /// </summary>
            SwitchPage = Rsv0,
            Menu = Rsv0,
            QSave,
            QLoad,
            ForceSkip,
            ReadSkip,
            Backlog,
            AutoPlay,
            MsgWnd,
            Dictionary,
            TalkSkip,
        };

        [SerializeField] private List<Button> buttonLst;
        [SerializeField] private ButtonHelp.Type clickedType = ButtonHelp.Type.None;
        [SerializeField] private ButtonHelp.Type longtapType = ButtonHelp.Type.None;
        [SerializeField, ReadOnly] private List<bool> clickedLst;
        [SerializeField] private bool buttonInteractable;

        public bool ButtonInteractable
        {
            set
            {
                // Only a change of value touches the buttons; every index in buttonLst is then
                // passed through SetInteractable, which skips null or inactive entries.
                if (buttonInteractable != value)
                {
                    buttonInteractable = value;
                    int iLen = buttonLst.Count;
                    for (int i = 0; i < iLen; i++)
                    {
                        SetInteractable(i, buttonInteractable);
                    }
                }
            }
        }

        private void Awake()
        {
            clickedLst = new List<bool>(buttonLst.Count);

            clickedType = Type.None;
            longtapType = Type.None;
        }
        public void OnClickedHelp(GameObject gameObject)
        {
            OnClickedHelp(gameObject.name);
        }

        public void OnClickedHelp(string szObjName)
        {
            // A name that is not an enum member records None, and recording a click drops any held
            // press so the two are never reported together.
            if (System.Enum.TryParse<Type>(szObjName, out var eType) == true)
            {
                clickedType = eType;
            }
            else
            {
                clickedType = Type.None;
            }
            longtapType = Type.None;
        }

        public Type GetHelpTypeAndRightClicked()
        {
            var temptype = clickedType;
            // Cleared before any early return, so a click is reported at most once, even when the
            // checks below discard it.
            clickedType = Type.None;

            if (Joycon.ValidCheck() == false)
            {
                longtapType = Type.None;
                return Type.None;
            }

            //ボタン入力があった場合でも、longTapが有効になって、フリーズすることへの対応
            if (Joycon.Button.IsInput(0))
            {
                longtapType = Type.None;
                return Type.None;
            }

            // A pending click wins. Only without one does a right-click report Back and drop any
            // hold; otherwise a held press returns its type every frame until OnPointerUp clears
            // it.
            if (temptype == Type.None)
            {
                if (Joycon.Mouse.IsRightClick() == true)
                {
                    longtapType = Type.None;
                    return Type.Back;
                }
                else if (longtapType != Type.None)
                {
                    return longtapType;
                }
            }
            return temptype;
        }

        public void OnPointerDown(GameObject gameObject)
        {
            // The mirror of OnClickedHelp: a press stores the held type and drops any pending
            // click.
            if (System.Enum.TryParse<Type>(gameObject.name, out var eType) == true)
            {
                longtapType = eType;
            }
            else
            {
                longtapType = Type.None;
            }
            clickedType = Type.None;
        }

        public void OnPointerUp()
        {
            longtapType = Type.None;
        }

        /// <summary>
        /// ボタンクリック情報のクリア
        /// </summary>
        public void ClearClicked()
        {
            clickedType = Type.None;
        }

        public void SetInteractable(ButtonHelp.Type eType, bool bState)
        {
            SetInteractable((int)eType, bState);
        }

        public void SetInteractable(int iType, bool bState)
        {
            // iType is used directly as the list index, so buttonLst must be ordered by Type
            // value; indexes past the list end, null entries and buttons on inactive GameObjects
            // are left unchanged.
            if (iType < this.buttonLst.Count)
            {
                if ((this.buttonLst[iType] != null) && (this.buttonLst[iType].gameObject.activeSelf == true))
                {
                    this.buttonLst[iType].interactable = bState;
                }
            }
        }
    }
}
