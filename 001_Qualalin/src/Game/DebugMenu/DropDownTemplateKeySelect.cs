/*
 * Drives an open UI Dropdown list from the controller. It tags Joycon input with inputName, moves
 * a cursor over the options with up and down, and applies the choice with A or cancels with B.
 * When inputName is "DebugMenuCheck", it reports the choice to the row's DebugMenuItemSelect and
 * re-enables the DebugMenuWindowSelect five parents up, which was disabled when the list opened.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Lib;

namespace Qualalin.Game.DebugMenu
{
    public class DropDownTemplateKeySelect : MonoBehaviour
    {
        /// <summary>
        /// Index among the remaining options, after the first child is removed in Start.
        /// </summary>
        public int selectValue;
        public int selectMax;
        public bool operateFlg;

        public GameObject cursorObject;

        public GameObject scrollContent;

        /// <summary>
        /// Written into Joycon.InputName while this handler reads input; the value "DebugMenuCheck"
        /// also turns on the hand-back to the debug window.
        /// </summary>
        public string inputName;
        void Start()
        {
            selectValue = 0;
            // The count is taken before the first child is destroyed. Destroy completes at the end
            // of the frame, so the minus one leaves the number of remaining options, and index 0
            // then refers to the first remaining child.
            selectMax = scrollContent.transform.childCount - 1;
            Destroy(scrollContent.transform.GetChild(0).gameObject);
        }
        public void OperateSet(bool setFlg)
        {
            operateFlg = setFlg;
        }

        void Update()
        {
            if (!operateFlg)
            {
                return;
            }
            Joycon.InputName = inputName;
            //キャンセルコマンド
            if (Joycon.Button.GetTrigger(0, Joycon.BUTTON.B))
            {
                // B closes the list without changing the value; the window five parents up then
                // gets input back.
                transform.gameObject.transform.parent.GetComponent<Dropdown>().Hide();
                if (inputName == "DebugMenuCheck")
                {
                    transform.gameObject.transform.parent.parent.parent.parent.parent.GetComponent<DebugMenuWindowSelect>().OperateSet(true);
                }
            }

            //決定コマンド
            else if (Joycon.Button.GetTrigger(0, Joycon.BUTTON.A))
            {
                // Setting Dropdown.value updates the shown caption and raises onValueChanged when
                // the value differs.
                transform.gameObject.transform.parent.GetComponent<Dropdown>().value = selectValue;

                if (inputName == "DebugMenuCheck")
                {
                    // The row two parents up is notified before the list is hidden.
                    transform.gameObject.transform.parent.parent.GetComponent<DebugMenuItemSelect>().OnValueChangeDropDown();
                }
                transform.gameObject.transform.parent.GetComponent<Dropdown>().Hide();
                if (inputName == "DebugMenuCheck")
                {
                    transform.gameObject.transform.parent.parent.parent.parent.parent.GetComponent<DebugMenuWindowSelect>().OperateSet(true);
                }
            }

            //選択変更
            else if (Joycon.Button.GetSequence(0, Joycon.BUTTON.UP))
            {
                // Wraps around: with 4 options, up from 0 gives 3, and down from 3 gives 0.
                selectValue--;
                if (selectValue < 0)
                {
                    selectValue = selectMax - 1;
                }
                // Start does not place the cursor, so it first moves onto a row on the first up or
                // down press.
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

            }
            else if (Joycon.Button.GetSequence(0, Joycon.BUTTON.LEFT))
            {

            }
            Joycon.InputName = "";
        }

        /// <summary>
        /// カーソルオブジェクトのセットを行う
        /// </summary>
        public void CursorSet()
        {
            // Counts children up to selectValue and parents the cursor to that option with zero
            // position and size delta; an index past the end leaves the cursor unchanged.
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

        public void ScrollMove()
        {
            // The visible height comes from this object's RectTransform.
            Vector2 beforeSizeDelta = transform.gameObject.transform.GetComponent<RectTransform>().sizeDelta;
            float distance = 0.0f;

            //スクロールビュー(窓枠)の(上辺からの距離)
            float windowDif = scrollContent.transform.GetComponent<RectTransform>().anchoredPosition.y;

            //選択中アイテムの大きさ
            Vector2 selectSize = scrollContent.transform.GetChild(selectValue).GetComponent<RectTransform>().sizeDelta;

            //位置ズレを計算する。
            float adjust = Mathf.Abs(scrollContent.transform.GetComponent<RectTransform>().sizeDelta.y - scrollContent.transform.GetChild(selectValue).GetComponent<RectTransform>().anchoredPosition.y);

            // In this version, adjust is the content height minus the option's anchored y. For
            // example, content 200 tall and an option at y 150 give adjust 50; with a 100-tall
            // view at scroll 0, 50 plus a 30-tall option is 80, which is below 100, so nothing
            // moves.
            float windowSizeY = windowDif + beforeSizeDelta.y;
            //選択項目が窓枠より大きかったら
            if (adjust + selectSize.y >= windowSizeY)
            {
                // The option's bottom is at or past the view's bottom, so the content is moved by
                // adjust + size - view height; for example, 90 + 30 - 100 gives 20.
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
                    // The first option is above the view, so the content resets to the top.
                    Vector2 moveVector = scrollContent.transform.GetComponent<RectTransform>().anchoredPosition;
                    moveVector.y = 0.0f;
                    scrollContent.transform.GetComponent<RectTransform>().anchoredPosition = moveVector;
                }
                else
                {
                    ////選択中アイテムの移動
                    Vector2 moveVector = scrollContent.transform.GetComponent<RectTransform>().anchoredPosition;
                    // Any other option above the view has its computed offset aligned with the
                    // view's top.
                    moveVector.y = adjust;
                    scrollContent.transform.GetComponent<RectTransform>().anchoredPosition = moveVector;
                }

            }
        }
    }
}
