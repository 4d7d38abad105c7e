/*
 * Moves a cursor through a debug window's rows using controller input and acts on the selected
 * row. Each frame, only when operateFlg is set, the component tags Joycon input with
 * "DebugMenuCheck" and reads one action in priority order: B, A, up, down, right, left. It
 * dispatches by the selected row's GameObject name to DebugMenuItemSelect handlers or to UI
 * components. CursorSet re-parents the cursor onto the selected row, and ScrollMove shifts the
 * content so that row stays in view.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Lib;


namespace Qualalin.Game.DebugMenu
{
    public class DebugMenuWindowSelect : MonoBehaviour
    {
        /// <summary>
        /// Index of the selected row, stored as a float but compared with integer counters;
        /// ScrollMove casts it to int.
        /// </summary>
        public float selectValue;
        /// <summary>
        /// Set once in Start; rows added after that are not counted.
        /// </summary>
        public float selectMax;
        /// <summary>
        /// Only a window with this set handles input. DebugMenuRun clears it on the window below a
        /// new one, and the drop-down handler turns it back on.
        /// </summary>
        public bool operateFlg;

	/// <summary>
	/// Re-parented onto whichever row is selected.
	/// </summary>
	public GameObject cursorObject;

        /// <summary>
        /// Container whose children are the selectable rows and whose anchored position is changed
        /// to scroll.
        /// </summary>
        public GameObject scrollContent;
        public void OperateSet(bool setFlg)
        {
		operateFlg = setFlg;
        }
        void Start()
        {
            selectValue = 0;
            // Counts the rows under child 0 / child 0. DebugMenuRun adds rows there in the same
            // frame it instantiates the window, before Start runs, so the Back or Exit row is
            // included.
            selectMax = transform.gameObject.transform.GetChild(0).GetChild(0).transform.childCount;
            CursorSet();
        }

        /// <summary>
        /// Step sizes: int boxes move by 1, or by 10 while T_R is held. Float boxes move by 0.1, or
        /// 0.5 with T_R. Byte selection moves by 1 either way.
        /// </summary>
        int intBoxRiseGain = 1;
        int intBoxRiseLow = -1;

        int intBoxMultipleGain = 10;
        int intBoxMultipleLow = -10;

        float floatBoxRiseGain = 0.1f;
        float floatBoxRiseLow = -0.1f;

        float floatBoxMultipleGain = 0.5f;
        float floatBoxMultipleLow = -0.5f;

        void Update()
        {
            if (!operateFlg)
            {
                return;
            }

            // Set at the start of Update and cleared at the end, so only Joycon reads made here
            // carry the name that DebugMenuInit writes into Joycon.ValidName.
            Joycon.InputName = "DebugMenuCheck";
            //戻るコマンド
            if (Joycon.Button.GetTrigger(0, Joycon.BUTTON.B))
            {
                // B acts on the last child of scrollContent, not the cursor row, and does nothing
                // unless that child's name contains BackButton or ExitButton.
                GameObject selectedObj = scrollContent.transform.GetChild(scrollContent.transform.childCount - 1).gameObject;

                // Matching uses Contains because Unity appends "(Clone)" to the names of
                // instantiated objects.
                if (selectedObj.name.Contains("BackButton"))
                {
                    selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnclickBack();
                }

                else if (selectedObj.name.Contains("ExitButton"))
                {
                    selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnclickExit();
                }
            }

            //決定コマンド
            else if (Joycon.Button.GetTrigger(0, Joycon.BUTTON.A))
            {
                // A acts on the cursor row, chosen by substring of its name. GetChildObject
                // returns null when selectValue is past the last child.
                GameObject selectedObj = GetChildObject();

                if (selectedObj.name.Contains("CheckBox"))
                {
                    //チェックボックスの場合変更を行う。
                    Toggle targetToggle = selectedObj.transform.GetChild(0).GetComponent<Toggle>();
                    // A check box is flipped here directly on its Toggle, without going through
                    // DebugMenuItemSelect.
                    targetToggle.isOn = !targetToggle.isOn;
                }

                else if (selectedObj.name.Contains("ListMenu") || selectedObj.name.Contains("GroupPanel") || selectedObj.name.Contains("ClassMenu"))
                {
                    selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickList();
                }

                else if (selectedObj.name.Contains("MethodMenu"))
                {
                    selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickMethod();
                }

                else if (selectedObj.name.Contains("BackButton"))
                {
                    selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnclickBack();
                }

                else if (selectedObj.name.Contains("ExitButton"))
                {
                    selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnclickExit();
                }

                else if (selectedObj.name.Contains("DropDown"))
                {
                    // Opens the drop-down list.
                    selectedObj.transform.GetChild(0).GetComponent<Dropdown>().Show();
                    // Input passes to the list's own handler, which re-enables this window when
                    // the list closes.
                    OperateSet(false);
                }

                else if (selectedObj.name.Contains("ByteBox"))
                {
                    selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickByte();
                }
            }

            //選択変更
            else if (Joycon.Button.GetSequence(0, Joycon.BUTTON.UP))
            {
                // Wraps around: with selectMax 5, up from 0 gives 4, and down from 4 gives 0.
                selectValue--;
                if (selectValue < 0)
                {
                    selectValue = selectMax - 1;
                }
                // The cursor moves first, then the content scrolls so the new row is visible.
                CursorSet();
                ScrollMove();
            }
            else if (Joycon.Button.GetSequence(0, Joycon.BUTTON.DOWN))
            {
                selectValue++;
                if (selectValue >= selectMax)
                {
                    selectValue = 0;
                }
                CursorSet();
                ScrollMove();
            }
            else if (Joycon.Button.GetSequence(0, Joycon.BUTTON.RIGHT))
            {
                // Right passes negative steps: -1 or -10 for int boxes, -0.1 or -0.5 for float
                // boxes, and -1 for byte selection whether or not T_R is held.
                GameObject selectedObj = GetChildObject();
                if (Joycon.Button.GetDirect(0, Joycon.BUTTON.T_R))
                {
                    if (selectedObj.name.Contains("IntBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickInt(intBoxMultipleLow);
                    }
                    else if (selectedObj.name.Contains("FloatBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickFloat(floatBoxMultipleLow);
                    }else if (selectedObj.name.Contains("ByteBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickByteSelect(intBoxRiseLow);
                    }
                }
                else
                {
                    if (selectedObj.name.Contains("IntBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickInt(intBoxRiseLow);
                    }
                    else if (selectedObj.name.Contains("FloatBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickFloat(floatBoxRiseLow);
                    }else if (selectedObj.name.Contains("ByteBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickByteSelect(intBoxRiseLow);
                    }
                }
            }
            else if (Joycon.Button.GetSequence(0, Joycon.BUTTON.LEFT))
            {
                // Left mirrors right with positive steps: +1 or +10, +0.1 or +0.5, and +1 for
                // bytes.
                GameObject selectedObj = GetChildObject();
                if (Joycon.Button.GetDirect(0, Joycon.BUTTON.T_R))
                {
                    if (selectedObj.name.Contains("IntBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickInt(intBoxMultipleGain);
                    }
                    else if (selectedObj.name.Contains("FloatBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickFloat(floatBoxMultipleGain);
                    }else if (selectedObj.name.Contains("ByteBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickByteSelect(intBoxRiseGain);
                    }
                }
                else
                {
                    if (selectedObj.name.Contains("IntBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickInt(intBoxRiseGain);
                    }
                    else if (selectedObj.name.Contains("FloatBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickFloat(floatBoxRiseGain);
                    }else if (selectedObj.name.Contains("ByteBox"))
                    {
                        selectedObj.transform.GetComponent<DebugMenuItemSelect>().OnClickByteSelect(intBoxRiseGain);
                    }
                }
            }
            // Cleared so input read elsewhere is not tagged with this menu's name.
            Joycon.InputName = "";
        }

        /// <summary>
        /// カーソルオブジェクトのセットを行う
        /// </summary>
        public void CursorSet()
        {
            // Counts children up to selectValue and parents the cursor to that row with zero
            // anchored position and size delta. If selectValue is beyond the last child, the
            // cursor stays where it was.
            int count = 0;
            Vector2 offsetMin = Vector2.zero;

            foreach (Transform child in scrollContent.transform)
            {
                if (count == selectValue)
                {
                    cursorObject.transform.SetParent(child.transform);
                    cursorObject.transform.GetComponent<RectTransform>().anchoredPosition = offsetMin;
                    cursorObject.transform.GetComponent<RectTransform>().sizeDelta = offsetMin;
                    break;
                }
                count++;
            }
        }

        /// <summary>
        /// Returns the row at selectValue, or null when the index is past the last child.
        /// </summary>
        public GameObject GetChildObject()
        {
            int num = 0;
            foreach (Transform child in scrollContent.transform)
            {
                if (num == selectValue)
                {
                    return child.gameObject;
                }
                num++;
            }

            return null;
        }

        /// <summary>
        /// Scrolls the content so the selected row stays inside the visible area.
        /// </summary>
        public void ScrollMove()
        {
            // The visible height comes from this object's own RectTransform size.
            Vector2 beforeSizeDelta = transform.gameObject.transform.GetComponent<RectTransform>().sizeDelta;
            float distance = 0.0f;

            //スクロールビュー(窓枠)の(上辺からの距離)
            float windowDif = scrollContent.transform.GetComponent<RectTransform>().anchoredPosition.y;

            //選択中アイテムの大きさ
            Vector2 selectSize = scrollContent.transform.GetChild((int)selectValue).GetComponent<RectTransform>().sizeDelta;

            //位置ズレを計算する。
            float adjust = Mathf.Abs(scrollContent.transform.GetChild((int)selectValue).GetComponent<RectTransform>().anchoredPosition.y);

            // Bottom of the visible region, measured from the content's top; for example, scroll
            // 100 and height 300 give 400.
            float windowSizeY = windowDif + beforeSizeDelta.y;
            //選択項目が窓枠より大きかったら
            if (adjust + selectSize.y >= windowSizeY)
            {
                // The row's bottom is at or below the visible bottom, so scroll until the bottoms
                // line up. For example, height 300, scroll 0 and a row at y -280 that is 40 tall
                // give adjust 280; 320 >= 300, so the content y becomes 20. distance adds nothing
                // while it is 0.
                float tmpAdjust = adjust + selectSize.y + distance - beforeSizeDelta.y;
                Vector2 moveVector = scrollContent.transform.GetComponent<RectTransform>().anchoredPosition;
                moveVector.y = tmpAdjust;
                scrollContent.transform.GetComponent<RectTransform>().anchoredPosition = moveVector;
            }
            //選択項目が窓枠より小さいとき。
            else if (adjust < windowDif)
            {
                //選択中の項目が最初の項目か。
                if (selectValue == 0)
                {
                    // The first row is above the visible top, so the content resets to the very
                    // top.
                    Vector2 moveVector = scrollContent.transform.GetComponent<RectTransform>().anchoredPosition;
                    moveVector.y = 0.0f;
                    scrollContent.transform.GetComponent<RectTransform>().anchoredPosition = moveVector;
                }else
                {
                    ////選択中アイテムの移動
                    Vector2 moveVector = scrollContent.transform.GetComponent<RectTransform>().anchoredPosition;
                    // A later row is above the visible top, so its top is aligned with the view's
                    // top. For example, scroll 100 and a row at y -60 give content y 60.
                    moveVector.y = adjust;
                    scrollContent.transform.GetComponent<RectTransform>().anchoredPosition = moveVector;
                }
                
            }


        }

    }


}
