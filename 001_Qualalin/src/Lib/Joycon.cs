/*
 * Turns gamepad axes and buttons, keyboard keys and mouse clicks into a 32-bit button state that
 * game code queries each frame. Polling samples every CTRL index through GetBtn, which reads the
 * Unity Input Manager names in btnnames and falls back to keys from keycodes. It folds the results
 * into static held, newly-pressed and auto-repeat masks. The query methods test those masks
 * against the JC_* constants. Every query first passes ValidCheck, which needs enabled set and
 * matching non-empty ValidName and InputName, and which blocks input while the exit-confirm dialog
 * is open. Polling must run before the queries for them to reflect the current frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using UnityEngine.EventSystems;

namespace Qualalin.Lib
{
    public static class Joycon
    {
		/// <summary>
		/// Repeat timing, with Polling called once per frame: a press on call N sets trigger and
		/// sequence. While the button is held the timer counts 7..0 and fires sequence again at
		/// N+8, then reloads JC_CUR_TIMER, so it fires again at N+10, N+12 and so on.
		/// </summary>
		const int JC_INI_TIMER = 8;             // 連続入力が発生するまでのフレーム数
		const int JC_CUR_TIMER = 2;             // 連続入力が発生してからのフレーム数

		/// <summary>
		/// Each mask equals 1 &lt;&lt; the matching CTRL value (CIRCLE 0 → 0x1, UP 13 → 0x2000,
		/// ADV_LOG_VOICE 31 → 0x80000000), because Polling builds the stat_* bits by shifting the
		/// CTRL index; a mask changed without reordering CTRL no longer tests the control its name
		/// says.
		/// </summary>
		const uint SCE_CTRL_SELECT = 0x00000800;	// Select button.
		const uint SCE_CTRL_START = 0x00000400;	// Start button.
		const uint SCE_CTRL_UP = 0x00002000;	// Up D-Pad button.
		const uint SCE_CTRL_DOWN = 0x00008000;	// Down D-Pad button.
		const uint SCE_CTRL_LEFT = 0x00001000;	// Left D-Pad button.
		const uint SCE_CTRL_RIGHT = 0x00004000;	// Right D-Pad button.

		const uint SCE_CTRL_TRIANGLE = 0x00000004;	// Triangle button.
		const uint SCE_CTRL_CIRCLE = 0x00000001;	// Circle button.
		const uint SCE_CTRL_CROSS = 0x00000002;	// Cross button.
		const uint SCE_CTRL_SQUARE = 0x00000008;	// Square button.

		const uint SCE_CTRL_LB = 0x00000040;	// lB button.
		const uint SCE_CTRL_RB = 0x00000080;	// RB button.
		const uint SCE_CTRL_LT = 0x00000100;	// LT button.
		const uint SCE_CTRL_RT = 0x00000200;	// RT button.
		const uint SCE_CTRL_L3 = 0x00000010;    // L3 button.
		const uint SCE_CTRL_R3 = 0x00000020;    // R3 button.

		const uint SCE_CTRL_LUP = 0x00020000;	// LStick up.
		const uint SCE_CTRL_LDOWN = 0x00080000;	// LStick down.
		const uint SCE_CTRL_LLEFT = 0x00010000;	// LStick left.
		const uint SCE_CTRL_LRIGHT = 0x00040000;	// LStick right.

		const uint SCE_CTRL_RUP = 0x00200000;	// Rstick up.
		const uint SCE_CTRL_RDOWN = 0x00800000;	// RStick down.
		const uint SCE_CTRL_RLEFT = 0x00100000;	// RStick left.
		const uint SCE_CTRL_RRIGHT = 0x00400000;	// RStick right.

		const uint SCE_CTRL_LSL = 0x01000000;   // LJoyConSL.
		const uint SCE_CTRL_LSR = 0x02000000;   // LJoyConSR.
		const uint SCE_CTRL_RSL = 0x04000000;   // RJoyConSL.
		const uint SCE_CTRL_RSR = 0x08000000;   // RJoyConSR.

		const uint SCE_CTRL_SHARE = 0x10000000;	// Share button.

		const uint SCE_CTRL_ADV_WINDOW_OFF = 0x20000000;   // ADV開始ボタン.
		const uint SCE_CTRL_MAINMENU_OPEN = 0x40000000;	   // メインメニュー起動ボタン.
		const uint SCE_CTRL_ADV_LOG_VOICE = 0x80000000;    // ADV音声リプレイ開始ボタン.

		/// <summary>
		/// Equals CTRL.MAX and the bit width of uint, so every CTRL index has its own bit;
		/// BtnNameCheck uses it as the upper index bound.
		/// </summary>
		const int JC_MAX_BIT = 32;              // ボタンのビット数

		/// <summary>
		/// Masks that callers pass to the Get* queries; several names share one bit, e.g.
		/// JC_OPTIONS and JC_START, or JC_OK and JC_PAD_R, so testing either tests the same
		/// control.
		/// </summary>
		public const uint JC_START = SCE_CTRL_START;
		public const uint JC_SELECT = SCE_CTRL_SELECT;
		public const uint JC_SHARE = SCE_CTRL_SHARE;
		public const uint JC_OPTIONS = SCE_CTRL_START;
		public const uint JC_PADPRESS = SCE_CTRL_SELECT;
		public const uint JC_LTRG1 = SCE_CTRL_LB;
		public const uint JC_RTRG1 = SCE_CTRL_RB;
		public const uint JC_LTRG2 = SCE_CTRL_LT;
		public const uint JC_RTRG2 = SCE_CTRL_RT;
		public const uint JC_LTRG3 = SCE_CTRL_L3;
		public const uint JC_RTRG3 = SCE_CTRL_R3;
		public const uint JC_PAD_U = SCE_CTRL_TRIANGLE;
		public const uint JC_PAD_R = SCE_CTRL_CIRCLE;
		public const uint JC_PAD_D = SCE_CTRL_CROSS;
		public const uint JC_PAD_L = SCE_CTRL_SQUARE;
		public const uint JC_KEY_U = SCE_CTRL_UP;
		public const uint JC_KEY_D = SCE_CTRL_DOWN;
		public const uint JC_KEY_L = SCE_CTRL_LEFT;
		public const uint JC_KEY_R = SCE_CTRL_RIGHT;
		public const uint JC_LSTICK_U = SCE_CTRL_LUP;
		public const uint JC_LSTICK_D = SCE_CTRL_LDOWN;
		public const uint JC_LSTICK_L = SCE_CTRL_LLEFT;
		public const uint JC_LSTICK_R = SCE_CTRL_LRIGHT;
		public const uint JC_RSTICK_U = SCE_CTRL_RUP;
		public const uint JC_RSTICK_D = SCE_CTRL_RDOWN;
		public const uint JC_RSTICK_L = SCE_CTRL_RLEFT;
		public const uint JC_RSTICK_R = SCE_CTRL_RRIGHT;
		public const uint JC_LJOYCON_SL = SCE_CTRL_RSL;
		public const uint JC_LJOYCON_SR = SCE_CTRL_RSL;
		public const uint JC_RJOYCON_SL = SCE_CTRL_RSL;
		public const uint JC_RJOYCON_SR = SCE_CTRL_RSR;
		public const uint JC_OK = SCE_CTRL_CIRCLE;
		public const uint JC_CANCEL = SCE_CTRL_CROSS;
		public const uint JC_LTRG = SCE_CTRL_LB;
		public const uint JC_RTRG = SCE_CTRL_RB;
		public const uint JC_ADV_WINDOW_OFF = SCE_CTRL_ADV_WINDOW_OFF;
		public const uint JC_MAINMENU_OPEN = SCE_CTRL_MAINMENU_OPEN;
		public const uint JC_ADV_LOG_VOICE = SCE_CTRL_ADV_LOG_VOICE;

		/// <summary>
		/// The setter also mirrors the value to QualalinGame and overwrites inputName, so right
		/// after setting ValidName both names match and ValidCheck can pass, provided the name is
		/// non-empty and enabled is true.
		/// </summary>
		public static string ValidName
		{
			get { return validName; }
			set { SingletonMonoBehaviour<QualalinGame>.Instance.joyconValidName = value; validName = inputName = value; }
		}
		/// <summary>
		/// Setting only InputName to a value other than ValidName makes ValidCheck fail, which
		/// shuts off every query until the two match again.
		/// </summary>
		public static string InputName
		{
			get { return inputName; }
			set { SingletonMonoBehaviour<QualalinGame>.Instance.joyconInputName = value; inputName = value; }
		}
		/// <summary>
		/// Starts false, so every gated query returns false or 0 until this is set to true.
		/// </summary>
		public static bool enabled	// JOYによる入力処理の有効無効
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
		private static string validName = "";    // 現在の入力名
		private static string inputName = "";    // 入力しているプレイヤー名
		private static bool _enabled = false;
		/// <summary>
		/// When true, the UP/DOWN/LEFT/RIGHT bits also follow the left stick on any call where no
		/// D-pad axis or arrow key is active.
		/// </summary>
		public static bool StickLinkedKey { get { return stickLinkedKey; } set { stickLinkedKey = value; } } // 左スティックのキー操作
		private static bool stickLinkedKey = true;      // 左スティックのキー操作（キーで代用できる）
		private static bool[] locked = new bool[(int)CTRL.MAX];		// Dirキー長押し防止
		/// <summary>
		/// Per-control countdown for auto-repeat, indexed by CTRL; it is reset to JC_INI_TIMER on a
		/// press and on every call while the control is released.
		/// </summary>
		private static int[] altimer = new int[(int)CTRL.MAX];		// Alloutキータイマー
		/// <summary>
		/// stat_trg and stat_seq are subsets of stat_drc: a bit is set in them only on a call where
		/// that control reads as held.
		/// </summary>
		private static uint stat_trg = 0;						// stat_drcの差分
		private static uint stat_seq = 0;						// stat_drcにupdateがかかった時に出力
		private static uint stat_drc = 0;						// 現在の各キー押下状態
		private static uint stat_old = 0;                       // 前回の各キー押下状態


		// キーアサイン
		private static UnityEngine.KeyCode[] keycodes = new KeyCode[] {
			KeyCode.Return,				KeyCode.Escape,				KeyCode.Home,				KeyCode.End,
			(KeyCode)0,					(KeyCode)0,					KeyCode.PageUp,				KeyCode.PageDown,
			KeyCode.LeftShift,			KeyCode.LeftControl,		KeyCode.Space,				KeyCode.Tab,
			KeyCode.LeftArrow,			KeyCode.UpArrow,			KeyCode.RightArrow,			KeyCode.DownArrow,
			KeyCode.A,					KeyCode.W,					KeyCode.D,					KeyCode.S,
			KeyCode.Keypad4,			KeyCode.Keypad8,			KeyCode.Keypad6,			KeyCode.Keypad2,
			(KeyCode)0,					(KeyCode)0,					(KeyCode)0,					(KeyCode)0,
			(KeyCode)0, KeyCode.Space, KeyCode.Escape, KeyCode.Space
		};
		/// <summary>
		/// Input Manager names indexed by CTRL and paired slot for slot with keycodes, where
		/// (KeyCode)0 is KeyCode.None. Direction pairs share one axis name (LEFT and RIGHT both
		/// read dpad1_horizontal) and GetBtn tells them apart by sign. Empty names make LSL, LSR,
		/// RSL and RSR always read as released.
		/// </summary>
		private static string[] btnnames = new string[(int)CTRL.MAX] {
			"Fire1"					,"Fire2"						,"Fire3"						,"Jump"
			,"L3"					,"R3"							,"LB"							,"RB"
			,"L2"					,"R2"							,"START"						,"SELECT"
			,"dpad1_horizontal"		,"dpad1_vertical"				,"dpad1_horizontal"				,"dpad1_vertical"
			,"leftstick1horizontal"	,"leftstick1vertical"			,"leftstick1horizontal"			,"leftstick1vertical"
			,"rightstick1horizontal","rightstick1vertical"			,"rightstick1horizontal"		,"rightstick1vertical"
			,""						,""								,""								,""
			,"PS4_SHARE"			,"Fire2"						,"START"                        ,"Jump"
		};

		/// <summary>
		/// Count of non-empty names from Input.GetJoystickNames, refreshed by each Polling call.
		/// </summary>
		private static int joystickCount = 0;    // 接続されているジョイコンの数
		/// <summary>
		/// True only for the Polling call in which the count changed, including the first call that
		/// sees a pad; the next call clears it.
		/// </summary>
		private static bool joystickChange = false;    // 一度感知されたジョイコンの数が変わったかどうか
		public static bool IsJoystickConnect
		{
			get { return joystickCount != 0 ? true : false; }
		}
		public static bool IsJoystickChange
		{
			get { return joystickChange; }
		}
		/// <summary>
		/// Order matters: each value is both the bit position in stat_* and the index into
		/// keycodes, btnnames and altimer. MAX (32) sizes those arrays, and SWICHT_MAX shares the
		/// value 28 with PS4_SHARE.
		/// </summary>
		public enum CTRL : int
		{
			CIRCLE		= 0	,
			CROSS				,
			TRIANGLE			,
			SQUARE				,
			L3					,
			R3					,
			LB					,
			RB					,
			LT					,
			RT					,
			START				,
			SELECT				,
			LEFT				,
			UP					,
			RIGHT				,
			DOWN				,
			LLEFT				,
			LUP					,
			LRIGHT				,
			LDOWN				,
			RLEFT				,
			RUP					,
			RRIGHT				,
			RDOWN               ,
			LSL					,
			LSR                 ,
			RSL                 ,
			RSR                 ,
			PS4_SHARE			,
			ADV_WINDOW_OFF	    ,
			MAINMENU_OPEN		,
			ADV_LOG_VOICE       ,
			MAX					,
			SWICHT_MAX     = 28
		};

		public enum InputLimit : int
		{
			None,       // 未入力
			Reached,    // 入力完了
			Already     // 多重入力
		}

		// 各画面が使うボタン名 (JC のマスクに対応)
		public static class JoyconKey { public enum D : uint { U = JC_KEY_U, D = JC_KEY_D, L = JC_KEY_L, R = JC_KEY_R, ZL = JC_LTRG, ZR = JC_RTRG, East = JC_OK, South = JC_CANCEL, North = JC_PAD_U } }
		/// <summary>
		/// These nested aliases rename the same JC masks for individual screens and add no bits, so
		/// JoyconLib.Button.A, Pow.X, BUTTON.A and DsButton.Y all test the circle bit; the enum
		/// forms need a cast to uint before they are passed to the queries.
		/// </summary>
		public static class JoyconLib { public enum Button : uint { A = JC_OK, B = JC_CANCEL, X = JC_PAD_U, Y = JC_PAD_L, UP = JC_KEY_U, DOWN = JC_KEY_D, LEFT = JC_KEY_L, RIGHT = JC_KEY_R, LTRG = JC_LTRG, RTRG = JC_RTRG, PLUS = JC_START, VIEW = JC_SELECT } }
		public enum Pow : uint { LEFT = JC_KEY_L, UP = JC_KEY_U, RIGHT = JC_KEY_R, DOWN = JC_KEY_D, X = JC_OK, B = JC_CANCEL, HOME = JC_SELECT }
		public static class BUTTON { public const uint A = JC_OK, B = JC_CANCEL, UP = JC_KEY_U, DOWN = JC_KEY_D, LEFT = JC_KEY_L, RIGHT = JC_KEY_R, T_R = JC_RTRG, STICK_L = JC_LTRG3; }
		public static class DsButton { public const uint Y = JC_OK, Up = JC_KEY_U, Down = JC_KEY_D; }
		public static class Flag { public const uint A = JC_OK, B = JC_CANCEL, L = JC_ADV_LOG_VOICE, Up = JC_LTRG, Down = JC_RTRG, HAT_U = JC_KEY_U, HAT_D = JC_KEY_D; }

		/// <summary>
		/// Typed enum form of the JC_* masks; duplicated values such as OPTIONS/START and OK/PAD_R
		/// are aliases for one bit.
		/// </summary>
		public enum JC : uint
		{
			START		= SCE_CTRL_START,
			SELECT		= SCE_CTRL_SELECT,
			OPTIONS		= SCE_CTRL_START,
			PADPRESS	= SCE_CTRL_SELECT,
			LTRG1		= SCE_CTRL_LB,
			RTRG1		= SCE_CTRL_RB,
			LTRG2		= SCE_CTRL_LT,
			RTRG2		= SCE_CTRL_RT,
			LTRG3		= SCE_CTRL_L3,
			RTRG3		= SCE_CTRL_R3,
			PAD_U		= SCE_CTRL_TRIANGLE,
			PAD_R		= SCE_CTRL_CIRCLE,
			PAD_D		= SCE_CTRL_CROSS,
			PAD_L		= SCE_CTRL_SQUARE,
			KEY_U		= SCE_CTRL_UP,
			KEY_D		= SCE_CTRL_DOWN,
			KEY_L		= SCE_CTRL_LEFT,
			KEY_R		= SCE_CTRL_RIGHT,
			LSTICK_U	= SCE_CTRL_LUP,
			LSTICK_D	= SCE_CTRL_LDOWN,
			LSTICK_L	= SCE_CTRL_LLEFT,
			LSTICK_R	= SCE_CTRL_LRIGHT,
			RSTICK_U	= SCE_CTRL_RUP,
			RSTICK_D	= SCE_CTRL_RDOWN,
			RSTICK_L	= SCE_CTRL_RLEFT,
			RSTICK_R	= SCE_CTRL_RRIGHT,
			LJOYCON_SL	= SCE_CTRL_RSL,
			LJOYCON_SR	= SCE_CTRL_RSL,
			RJOYCON_SL	= SCE_CTRL_RSL,
			RJOYCON_SR	= SCE_CTRL_RSR,
			OK			= SCE_CTRL_CIRCLE,
			CANCEL		= SCE_CTRL_CROSS,
			LTRG		= SCE_CTRL_LB,
			RTRG		= SCE_CTRL_RB
		}

		public static class Button
		{
			public enum Code : uint { ButtonDown = JC_OK, ButtonR = JC_CANCEL, DpadUp = JC_KEY_U, DpadDown = JC_KEY_D, DpadLeft = JC_KEY_L, DpadRight = JC_KEY_R, L = JC_LTRG, R = JC_RTRG }
			/// <summary>
			/// Rebuilds stat_drc from scratch on each call and gets the trigger and repeat bits by
			/// comparing it with the previous call's stat_drc.
			/// </summary>
			public static void Polling()
			{
				// While the exit-confirm dialog is open, isInput is raised for the length of
				// sampling, so ValidCheck inside Stick.GetAxis lets axes be read. It is lowered
				// again at the end, so outside Polling ValidCheck keeps blocking game queries.
				if (ExitConfirmManager.Instance.opened)
				{
					ExitConfirmManager.Instance.isInput = true;
				}

				// Last call's held bits must be saved before the reset, because press detection in
				// the loop compares against stat_old.
				stat_old = stat_drc;
				stat_trg = 0;
				stat_seq = 0;
				stat_drc = 0;

				for (int i = 0; i < (int)CTRL.MAX; i++)
				{
					bool bButton = GetBtn(i);

					// スイッチの差分があるかどうかで押されたか調べる
					uint iBitVal = (uint)1 << i;
					stat_drc |= (uint)(bButton ? iBitVal : 0);
                    if (bButton)
                    {
						// 押された
						if ((stat_old & iBitVal) == 0)
						{
							// First call down: reported both as a trigger and as one repeat step,
							// and the long initial delay is armed.
							stat_trg |= iBitVal;
							stat_seq |= iBitVal;
							altimer[i] = Joycon.JC_INI_TIMER;
						}
						else
						{
							// 押しっぱなし
							if (0 >= --altimer[i])
							{
								// 一定間隔で連続入力
								stat_seq |= iBitVal;
								// The shorter reload after the first repeat gives a steady fast
								// stream while the button is held.
								altimer[i] = JC_CUR_TIMER;
							}
						}
                    }
                    else
                    {
						// Releasing re-arms the full delay, so the next press waits the long
						// interval again before repeating.
						altimer[i] = Joycon.JC_INI_TIMER;
					}
				}

				// キーボード・Dパッド・左スティックが操作されたら入力フィールドを選択解除する
				if (stat_drc != 0 || stat_seq != 0 || stat_trg != 0)
				{
					// When anything is held, the EventSystem selection is cleared unless the
					// selected object's name starts with InputField; the null-conditional calls
					// skip this when EventSystem.current is null.
					GameObject inputField = EventSystem.current?.currentSelectedGameObject?.gameObject;
					// 入力フィールド以外を選択していたら
					if (inputField == null || !inputField.name.StartsWith("InputField"))
					{
						EventSystem.current?.SetSelectedGameObject(null);
					}
				}

				if (ExitConfirmManager.Instance.opened)
				{
					ExitConfirmManager.Instance.isInput = false;
				}
			}

			/// <summary>
			/// True when either D-pad axis is beyond ±fChkVal or any arrow key from keycodes is
			/// held; e.g. horizontal -0.7 passes and 0.4 does not. It reads Unity Input directly,
			/// without ValidCheck, and GetBtn uses it to choose the D-pad over the left stick.
			/// </summary>
			public static bool DpadCheck(float fChkVal = 0.5f)
			{
				float fX = Input.GetAxis("dpad1_horizontal");
				float fY = Input.GetAxis("dpad1_vertical");
				if(-fChkVal > fX || fX > fChkVal)
				{
					return true;
				}
				if(-fChkVal > fY || fY > fChkVal)
				{
					return true;
				}

				if(Input.GetKey(keycodes[(int)CTRL.UP]) || Input.GetKey(keycodes[(int)CTRL.RIGHT]) || Input.GetKey(keycodes[(int)CTRL.LEFT]) || Input.GetKey(keycodes[(int)CTRL.DOWN]))
				{
					return true;
				}

				return false;
			}

			/// <summary>
			/// Thresholds on Stick.GetAxis, which returns 0 when ValidCheck or BtnNameCheck fails,
			/// so a blocked or unmapped control never reads as pressed; More tests &gt; fChkVal,
			/// Less tests &lt; -fChkVal.
			/// </summary>
			private static bool GetAxisButtonMore(int iCtrlIdx, float fChkVal = 0.5f)
			{
				if(Stick.GetAxis(iCtrlIdx) > fChkVal)
				{
					return true;
				}
				return false;
			}
			private static bool GetAxisButtonLess(int iCtrlIdx, float fChkVal = 0.5f)
			{
				if(Stick.GetAxis(iCtrlIdx) < -fChkVal)
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Maps one CTRL index to held or not held: directions by sign on shared axes, triggers
			/// by sign on one axis, everything else through Input.GetButton plus a keyboard
			/// fallback.
			/// </summary>
			private static bool GetBtn(int iCtrlIdx)
			{
				bool bReturn = false;
				switch(iCtrlIdx)
				{
					case (int)CTRL.LEFT:
					case (int)CTRL.RIGHT:
						// dpad
						if(DpadCheck())
						{
							// D-pad horizontal is negative for left and positive for right; the
							// keyboard fallback in Stick.GetAxis gives LeftArrow -1 and RightArrow
							// +1, matching those signs.
							bReturn = (iCtrlIdx == (int)CTRL.LEFT) ? GetAxisButtonLess(iCtrlIdx) : GetAxisButtonMore(iCtrlIdx);
						}
						// leftstick
						else if(stickLinkedKey)
						{
							// The left stick is read only when there is no D-pad input and
							// stickLinkedKey is set, so any D-pad activity hides the stick for
							// these four bits.
							bReturn = (iCtrlIdx == (int)CTRL.LEFT) ? GetAxisButtonLess((int)CTRL.LLEFT) : GetAxisButtonMore((int)CTRL.LRIGHT);
						}
						return bReturn;
					case (int)CTRL.UP:
					case (int)CTRL.DOWN:
						// dpad
						if(DpadCheck())
						{
							// D-pad vertical is positive for up, so DOWN tests below -0.5 here.
							// The left stick treats positive as down, so its branch tests LDOWN
							// above 0.5. The keyboard fallbacks follow the same signs: DownArrow
							// -1, S +1, W -1.
							bReturn = (iCtrlIdx == (int)CTRL.DOWN) ? GetAxisButtonLess(iCtrlIdx) : GetAxisButtonMore(iCtrlIdx);
						}
						// leftstick
						else if(stickLinkedKey)
						{
							bReturn = (iCtrlIdx == (int)CTRL.DOWN) ? GetAxisButtonMore((int)CTRL.LDOWN) : GetAxisButtonLess((int)CTRL.LUP);
						}
						return bReturn;

					// Stick directions test their own axis: right or down above +0.5, left or up
					// below -0.5, with each pair sharing one axis name.
					case (int)CTRL.LLEFT:
					case (int)CTRL.LRIGHT:
						// leftstick
						return (iCtrlIdx == (int)CTRL.LRIGHT) ? GetAxisButtonMore(iCtrlIdx) : GetAxisButtonLess(iCtrlIdx);
					case (int)CTRL.RLEFT:
					case (int)CTRL.RRIGHT:
						// rightstick
						return (iCtrlIdx == (int)CTRL.RRIGHT) ? GetAxisButtonMore(iCtrlIdx) : GetAxisButtonLess(iCtrlIdx);
					case (int)CTRL.LUP:
					case (int)CTRL.LDOWN:
						// leftstick
						return (iCtrlIdx == (int)CTRL.LDOWN) ? GetAxisButtonMore(iCtrlIdx) : GetAxisButtonLess(iCtrlIdx);
					case (int)CTRL.RUP:
					case (int)CTRL.RDOWN:
						// rightstick
						return (iCtrlIdx == (int)CTRL.RDOWN) ? GetAxisButtonMore(iCtrlIdx) : GetAxisButtonLess(iCtrlIdx);

					//トリガーのみ例外
					case (int)CTRL.LT:
						// LT and RT both read btnnames[RT] (R2): LT is held below -0.5 and RT
						// above +0.5. Each falls back to its key only when the axis is exactly 0:
						// either Shift gives -1 for LT, either Control gives +1 for RT.
						float fLTVal = 0;
						if (!Joycon.ValidCheck())
						{
							fLTVal = 0;
						}
						else if (!Joycon.BtnNameCheck(iCtrlIdx))
						{
							fLTVal = 0;
						}
						else
						{
							fLTVal = Input.GetAxis(btnnames[(int)CTRL.RT]);
							if (fLTVal == 0)
							{
								fLTVal = ChkMultiKeyCode(keycodes[(int)CTRL.LT]) ? -1 : 0;
							}
						}

						return (fLTVal < -0.5f) ? true : false;
					case (int)CTRL.RT:
						float fRTVal = 0;
						if (!Joycon.ValidCheck())
						{
							fRTVal = 0;
						}
						else if (!Joycon.BtnNameCheck(iCtrlIdx))
						{
							fRTVal = 0;
						}
						else
						{
							fRTVal = Input.GetAxis(btnnames[(int)CTRL.RT]);
							if (fRTVal == 0)
							{
								fRTVal = ChkMultiKeyCode(keycodes[(int)CTRL.RT]) ? 1 : 0;
							}
						}

						return (fRTVal > 0.5f) ? true : false;

					default:
						// Plain buttons are held if the Input Manager button or the keyboard key
						// is down; an empty name returns false without calling Input. This path
						// does not call ValidCheck, so gating happens in the query methods.
						if (iCtrlIdx < btnnames.Length && btnnames[iCtrlIdx] != "")
						{
							return Input.GetButton(btnnames[iCtrlIdx]) || ChkMultiKeyCode(keycodes[iCtrlIdx]);
						}
						return false;
				}
			}

			// 一つのキーが複数キーコードを持っているとき用
			internal static bool ChkMultiKeyCode(UnityEngine.KeyCode eKeyCode)
			{
				// Widens some keys: LeftControl also accepts RightControl, LeftShift accepts
				// RightShift, Return accepts Z and KeypadEnter, and Escape accepts X. So CIRCLE
				// (Return) is held by Enter, Z or keypad Enter, and CROSS (Escape) by Escape or X;
				// any other code is a single GetKey.
				switch(eKeyCode)
				{
					case UnityEngine.KeyCode.LeftControl:
						if(!UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && !UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightControl))
							{return false;}
						return true;
					case UnityEngine.KeyCode.LeftShift:
						if(!UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftShift) && !UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightShift))
							{return false;}
						return true;
					case UnityEngine.KeyCode.Return:
						if(!UnityEngine.Input.GetKey(UnityEngine.KeyCode.Return) && !UnityEngine.Input.GetKey(UnityEngine.KeyCode.Z) && !UnityEngine.Input.GetKey(UnityEngine.KeyCode.KeypadEnter))
							{return false;}
						return true;
					case UnityEngine.KeyCode.Escape:
						if(!UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) && !UnityEngine.Input.GetKey(UnityEngine.KeyCode.X))
					{
						return false;}
						return true;

					default:
						return UnityEngine.Input.GetKey(eKeyCode);
				}
			}

			/// <summary>
			/// Returns the mask unchanged; GetTrigger, GetSequence and GetDirect pass their mask
			/// through it before testing.
			/// </summary>
			public static uint ChkKeyAssign(uint uiBtns)
			{
				return uiBtns;
			}

			// 押した瞬間のボタン
			public static bool GetTrigger(int iPort = 0, uint uiBtns = 0)
			{
				// True if any bit of uiBtns was newly pressed in the last Polling call; e.g. JC_OK
				// | JC_CANCEL is true when either just went down, and uiBtns = 0 yields false.
				if (!Joycon.ValidCheck()) { return false; }
				uiBtns = ChkKeyAssign(uiBtns);
				if ((stat_trg & uiBtns) == 0) { return false; }
				return true;
			}
			// レバー入れっぱボタン
			public static bool GetSequence(int iPort = 0, uint uiBtns = 0)
			{
				// Like GetTrigger, but also true on each auto-repeat step: on the press, 8 calls
				// later, then every 2 calls while held.
				if (!Joycon.ValidCheck()) { return false; }
				uiBtns = ChkKeyAssign(uiBtns);
				if ((stat_seq & uiBtns) == 0) { return false; }
				return true;
			}
			// レバー中（押しっぱなし判定も含む）のボタン
			public static bool GetDirect(int iPort = 0, uint uiBtns = 0)
			{
				// True on every call while any masked control is held, including the call on which
				// it was pressed.
				if (!Joycon.ValidCheck()) { return false; }
				uiBtns = ChkKeyAssign(uiBtns);
				if ((stat_drc & uiBtns) == 0) { return false; }
				return true;
			}
			// 過去にGetTriggerとして受け入れた入力のチェックに使用
			public static bool GetOldDirect(int iPort = 0, uint uiBtns = 0)
			{
				// Tests the held mask from the Polling call before the last one; together with
				// GetDirect it tells whether a control was already down before this frame.
				if (!Joycon.ValidCheck()) { return false; }
				if((stat_old & uiBtns) == 0) { return false; }
				return true;
			}

			// なまのボタン
			public static bool IsInput(int iPort = 0)
			{
				// Skips ValidCheck, so it can report held buttons even while the other queries are
				// blocked.
				if (stat_drc == 0) { return false; }
				return true;
			}
		}

		/// <summary>
		/// Analog access: values come from the Unity axes named in btnnames, with a keyboard
		/// fallback of ±1 when the axis reads exactly 0.
		/// </summary>
		public static class Stick
		{
			/// <summary>
			/// 入力チェック用の汎用メソッド
			/// </summary>
			/// <param name="iCtrlIdx">チェックするボタン</param>
			/// <returns>入力値、入力されていないものは0</returns>
			public static float GetAxis(int iCtrlIdx)
			{
				if (!Joycon.ValidCheck()) { return 0f; }
				if (!BtnNameCheck(iCtrlIdx)) { return 0f; }

				float fVal = Input.GetAxis(Joycon.btnnames[iCtrlIdx]);

				// 取得できなかった場合、キー入力を判定する
				if (fVal == 0)
				{
					// The sign of the fallback follows the axis direction: UP, RIGHT, LDOWN,
					// LRIGHT, RDOWN and RRIGHT are positive ends and give +1, and every other
					// index gives -1. E.g. with no pad, holding A makes GetAxis(LLEFT) -1 and
					// holding S makes GetAxis(LDOWN) +1.
					if (iCtrlIdx == (int)CTRL.UP || iCtrlIdx == (int)CTRL.RIGHT || iCtrlIdx == (int)CTRL.LDOWN || iCtrlIdx == (int)CTRL.LRIGHT || iCtrlIdx == (int)CTRL.RDOWN || iCtrlIdx == (int)CTRL.RRIGHT)
					{
						if (!UnityEngine.Input.GetKey(keycodes[iCtrlIdx]))
						{
							return 0;
						}
						return 1;
					}
					else
					{
						if (!Button.ChkMultiKeyCode(keycodes[iCtrlIdx]))
						{
							return 0;
						}
						return -1;
					}
				}

				return fVal;
			}

			/// <summary>
			/// 左スティック入力チェック
			/// 左右
			/// </summary>
			/// <param name="iPort">ポート</param>
			/// <param name="fChkVal">スティックを倒したと判定する角度</param>
			/// <returns></returns>
			public static float GetLeftX(int iPort = 0, float fChkVal = 0.5f)
			{
				// Dead zone: the raw value is returned only beyond ±fChkVal, e.g. 0.3 → 0 and -0.8
				// → -0.8; the LLEFT slot names the axis that covers both directions.
				float fVal = GetAxis((int)CTRL.LLEFT);
				if (-fChkVal > fVal || fVal > fChkVal) { return fVal; }
				return 0;
			}

			/// <summary>
			/// 左スティック入力チェック
			/// 上下
			/// </summary>
			/// <param name="iPort">ポート</param>
			/// <param name="fChkVal">スティックを倒したと判定する角度</param>
			/// <returns></returns>
			public static float GetLeftY(int iPort = 0, float fChkVal = 0.5f)
			{
				// Same dead zone on the left vertical axis, where GetBtn treats positive as down.
				float fVal = GetAxis((int)CTRL.LUP);
				if (-fChkVal > fVal || fVal > fChkVal) { return fVal; }
				return 0;
			}

			/// <summary>
			/// 右スティック入力チェック
			/// 左右
			/// </summary>
			/// <param name="iPort">ポート</param>
			/// <param name="fChkVal">スティックを倒したと判定する角度</param>
			/// <returns></returns>
			public static float GetRightX(int iPort = 0, float fChkVal = 0.5f)
			{
				// Right horizontal axis through the RLEFT slot, with the same dead-zone rule.
				float fVal = GetAxis((int)CTRL.RLEFT);
				if (-fChkVal > fVal || fVal > fChkVal) { return fVal; }
				return 0;
			}

			/// <summary>
			/// 右スティック入力チェック
			/// 上下
			/// </summary>
			/// <param name="iPort">ポート</param>
			/// <param name="fChkVal">スティックを倒したと判定する角度</param>
			/// <returns></returns>
			public static float GetRightY(int iPort = 0, float fChkVal = 0.5f)
			{
				// Right vertical axis, positive meaning down as in GetBtn.
				float fVal = GetAxis((int)CTRL.RUP);
				if (-fChkVal > fVal || fVal > fChkVal) { return fVal; }
				return 0;
			}
		}

		// マウス入力
		// マウスにはスイッチ用の入力がなかったのでここに作る
		public static class Mouse
		{
			/// <summary>
			/// Down-edge only: true just on the frame the button goes down (0 left, 1 right, 2
			/// middle).
			/// </summary>
			private static bool GetMouseDown(int iButton)
			{
				return UnityEngine.Input.GetMouseButtonDown(iButton);
			}
			// 左クリック
			public static bool IsLeftClick(bool bBtnChk = false)
			{
				if(!Joycon.ValidCheck())
				{return false;}

				if(GetMouseDown(0))
				{
					// オブジェクトを調べる必要がある
					if(bBtnChk)
					{
						// With bBtnChk set, a click over a UI object is not counted, so clicking a
						// UI button does not also register here.
						if(!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
						{
							return true;
						}
						return false;
					}
					else
					{
						return true;
					}
				}

				
				return false;
			}

			// 右クリック
			public static bool IsRightClick()
			{
				if(!Joycon.ValidCheck())
				{return false;}
				return GetMouseDown(1);
			}

			// ホイールクリック
			public static bool IsWheelClick()
			{
				if(!Joycon.ValidCheck())
				{return false;}
				return GetMouseDown(2);
			}

			// ホイール　上下
			public static int GetScrollDeltaY()
			{
				if(!Joycon.ValidCheck())
				{return 0;}
				// Truncates toward zero: a scroll of 0.5 reads 0 and -1.2 reads -1.
				return (int)Input.mouseScrollDelta.y;
			}
		}

		#region Util
		/// <summary>
		/// Rejects indices ≥ 32, empty names and KeyCode.None keys, so Stick.GetAxis returns 0 for
		/// L3, R3, LSL–RSR and PS4_SHARE whatever their axes report.
		/// </summary>
		private static bool BtnNameCheck(int iCtrlIdx)
		{
			if (iCtrlIdx >= JC_MAX_BIT) { return false; }
			if (string.IsNullOrEmpty(btnnames[iCtrlIdx])) { return false; }
			if (keycodes[iCtrlIdx] == KeyCode.None) { return false; }
			return true;
		}
		#endregion

		#region 初期化
		// ############################################################################
		public static void InitializeCallByStart()
		{
		}

		// ############################################################################
		public static void Polling()
		{
			Button.Polling();

			// ジョイ入力の初期化チェック
			string[] padNameList = UnityEngine.Input.GetJoystickNames();
			int iCnt = 0;
			int iPadListCnt = padNameList.Length;
			for (int i = 0; i < iPadListCnt; i++)
			{
				if (padNameList[i] != "")
				{
					iCnt++;
				}
			}
			// joystickChange is a one-call pulse: counts 0 → 1 set it true, and the next call that
			// still sees 1 clears it.
			if (iCnt != joystickCount)
			{
				joystickCount = iCnt;
				joystickChange = true;
			}
			else
			{
				joystickChange = false;
			}
		}
		#endregion

		#region 共通::入力チェック
		// ############################################################################
		/// <summary>
		/// 共通::入力チェック
		/// </summary>
		/// <returns>入力処理に進めればtrue、無視ならfalse</returns>
		public static bool ValidCheck()
		{
			// While the dialog is open, input passes only inside Button.Polling, where isInput is
			// raised.
			if (ExitConfirmManager.Instance.opened && !ExitConfirmManager.Instance.isInput)
			{
				return false;
			}

			//無効
			if (!enabled
				|| string.IsNullOrEmpty(validName)
				|| string.IsNullOrEmpty(inputName)
				|| inputName != validName)
			{
				// All four conditions must hold; e.g. ValidName "P1" followed by InputName "P2"
				// blocks every gated query.
				return false;
			}

			return true;
		}

		#endregion
	}

	/// <summary>
	/// Alias holder exposing the right-shoulder mask as ButtonBitNo.R.
	/// </summary>
	public static class JoconHandle
	{
		public enum ButtonBitNo : uint { R = Joycon.JC_RTRG }
	}
}
