/*
 * On-screen controller for the test menu that mirrors the hardware buttons. Each OnClick handler
 * checks the manager's Mode. In Select it moves or confirms the category; in Run it forwards to
 * the current row's input method when GetInputPossible allows. Direction presses in Run also
 * record the button, so Update can repeat it after a long press until OnClickReleased clears it.
 * SetKeyText relabels the direction keys for each mode and shows the screenshot toggle only in
 * Run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using NaughtyAttributes;

namespace Qualalin.Test
{
    public class TestVirtualController : MonoBehaviour
    {
		public enum Mode { Select, Run }                            //!< テストメニューの状態 (TestMgrBase)
		#region Inspector
		#region SerializeField
		[SerializeField] private TestMgr		mgr;
		/// <summary>
		/// Seconds a direction key must be held before it starts repeating.
		/// </summary>
		[SerializeField] protected float LONG_TAP_START_TIME = 0.5f;
		[SerializeField] protected float        longTapTime                                     ;
		[SerializeField][ReadOnly] private ButtonType		buttonType                          ;
		[SerializeField] private List<Text>		leftBtnTexts;
		[SerializeField] private List<Text>		rightBtnTexts;
		[SerializeField] private List<Text>		centerBtnTexts;
		[SerializeField] private Toggle			screenShotToggle;
        #endregion

        /// <summary>
        /// Only the KeyUp..KeyRight range triggers repeat, and Update depends on that numeric
        /// order.
        /// </summary>
        private enum ButtonType
        {
			None = 0,
			Ok = 1,
			Cansel = 2,
			KeyUp = 3,
			KeyDown = 4,
			KeyLeft = 5,
			KeyRight = 6,
		}
		#endregion

		private void Awake()
        {
			SetKeyText(Mode.Select);
			SetPadText();
			SetCenterText();
		}

        private void Update()
        {
			// Once longTapTime reaches LONG_TAP_START_TIME, the held key fires on every frame. At
			// 60 frames a second a held Up moves about 600 items per second.
			if(mgr.Mode == Mode.Run && (ButtonType.KeyUp <= buttonType && buttonType <= ButtonType.KeyRight))
            {
				longTapTime += Time.deltaTime;
				if(LONG_TAP_START_TIME <= longTapTime)
                {
					switch(buttonType)
                    {
						case ButtonType.KeyUp:
							mgr.TestCategory[mgr.CategoryIndex].InputKeyUp();
							break;
						case ButtonType.KeyDown:
							mgr.TestCategory[mgr.CategoryIndex].InputKeyDown();
							break;
						case ButtonType.KeyLeft:
							mgr.TestCategory[mgr.CategoryIndex].InputKeyLeft();
							break;
						case ButtonType.KeyRight:
							mgr.TestCategory[mgr.CategoryIndex].InputKeyRight();
							break;
					}
				}
			}
        }

        /// <summary>
        /// The run-mode labels match the item steps: Up +10, Down -10, Left -1, Right +1. The
        /// toggle is reset to off in both modes.
        /// </summary>
        public void SetKeyText(Mode eMode)
        {
			if(eMode==Mode.Select)
            {
				leftBtnTexts[0].text = "△";
				leftBtnTexts[1].text = "▽";
				leftBtnTexts[2].text = "";
				leftBtnTexts[3].text = "";
				screenShotToggle.gameObject.SetActive(false);
				screenShotToggle.isOn = false;
            }
            else
            {
				leftBtnTexts[0].text = "+10";
				leftBtnTexts[1].text = "-10";
				leftBtnTexts[2].text = "-1";
				leftBtnTexts[3].text = "+1";
				screenShotToggle.gameObject.SetActive(true);
				screenShotToggle.isOn = false;
			}
        }
        public void SetPadText()
        {
			rightBtnTexts[0].text = "Ｙ";
			rightBtnTexts[1].text = "Ａ";
			rightBtnTexts[2].text = "Ｘ";
			rightBtnTexts[3].text = "Ｂ";
        }

        private void SetCenterText()
        {
			centerBtnTexts[0].text = "View";
			centerBtnTexts[1].text = "Menu";
			centerBtnTexts[0].fontSize = 40;
			centerBtnTexts[1].fontSize = 40;
        }

        /// <summary>
        /// OK works in both modes, while Cancel and the pad buttons work only in Run.
        /// </summary>
        public void OnClickOk()
        {
			if(mgr.Mode == Mode.Select)
            {
				mgr.CategorySelectInputOk();
            }
			else if(mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
            {
				mgr.TestCategory[mgr.CategoryIndex].InputOk();
			}
		}
		public void OnClickCancel()
        {
			if (mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
			{
				mgr.TestCategory[mgr.CategoryIndex].InputCancel();
			}
		}
        public void OnClickPadUp()
        {
            if (mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
            {
                mgr.TestCategory[mgr.CategoryIndex].InputPadUp();
            }
        }
        public void OnClickPadLeft()
        {
            if (mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
            {
                mgr.TestCategory[mgr.CategoryIndex].InputPadLeft();
            }
        }
        public void OnClickSelect()
        {
            if (mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
            {
                mgr.TestCategory[mgr.CategoryIndex].InputSelect();
            }
        }
        public void OnClickStart()
		{
			if (mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
			{
				mgr.TestCategory[mgr.CategoryIndex].InputStart();
			}
		}
		/// <summary>
		/// Only Run-mode presses record buttonType, so Select-mode presses never repeat.
		/// </summary>
		public void OnClickKeyUp()
		{
			if(mgr.Mode == Mode.Select)
            {
				mgr.CategorySelectInputUp();
			}
			else if(mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
            {
				mgr.TestCategory[mgr.CategoryIndex].InputKeyUp();
				buttonType = ButtonType.KeyUp;
			}
		}
		public void OnClickKeyDown()
		{
			if(mgr.Mode == Mode.Select)
			{
				mgr.CategorySelectInputDown();
			} 
			else if (mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
            {
				mgr.TestCategory[mgr.CategoryIndex].InputKeyDown();
				buttonType = ButtonType.KeyDown;
			}
		}

		/// <summary>
		/// Left and Right do nothing in Select mode.
		/// </summary>
		public void OnClickKeyLeft()
		{
			if (mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
			{
				mgr.TestCategory[mgr.CategoryIndex].InputKeyLeft();
				buttonType = ButtonType.KeyLeft;
			}
		}
		public void OnClickKeyRight()
		{
			if (mgr.Mode == Mode.Run && mgr.TestCategory[mgr.CategoryIndex].GetInputPossible())
			{
				mgr.TestCategory[mgr.CategoryIndex].InputKeyRight();
				buttonType = ButtonType.KeyRight;
			}
		}

		/// <summary>
		/// Sets the current row's screenshot flag, which Lucy rows read in auto mode.
		/// </summary>
		public void OnToggleOnValueScreenShot(bool bOn)
        {
            if (mgr.Mode == Mode.Run)
            {
				mgr.TestCategory[mgr.CategoryIndex].IsScreenShot = bOn;
			}
        }

		/// <summary>
		/// Called on release to stop the long-press repeat and restart its timer.
		/// </summary>
		public void OnClickReleased()
        {
			longTapTime = 0;
			buttonType = ButtonType.None;
		}
	}
}
