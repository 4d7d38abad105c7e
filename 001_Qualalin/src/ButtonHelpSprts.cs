/*
 * Singleton that supplies button-help icons for the current input device. When
 * Joycon.IsJoystickConnect is set, the sprite comes from xboxIconSprts; otherwise it comes from
 * keyboardIconSprts, with both lists indexed by Type value. Callers pass either a Type directly or
 * a pair of sprite names, which GetTypeIndex maps to the same index whatever the platform suffix.
 * A null return means a negative Type or an unrecognised name.
 */
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Lib;

namespace Qualalin {

    /// <summary>
    /// ButtonHelp表示用画像管理クラス 
    ///    * SwitchPro/PS4/XboxOne/PC キーボード用のアイコン画像を管理
    /// </summary>
    public class ButtonHelpSprts : SingletonMonoBehaviour<ButtonHelpSprts>
    {
        /// <summary>
        /// Order matters: each value is the slot index in the sprite lists, and GetTypeIndex
        /// returns the same numbers, e.g. dpad3_vertical is 8.
        /// </summary>
        public enum Type {
            button_a = 0,
            button_b,
            button_x,
            button_y,
            button_plus,
            button_minus,
            dpad3,
            dpad3_horizontal,
            dpad3_vertical,
            bumper2_left,
            bumper2_right,
            trigger2_left,
            trigger2_right,
        }

        [SerializeField] private List<Sprite> switchIconSprts; // SwitchPro 用アイコン
        [SerializeField] private List<Sprite> ps4IconSprts;    // PS4 用アイコン
        [SerializeField] private List<Sprite> xboxIconSprts;   // XboxOne 用アイコン
        [SerializeField] private List<Sprite> keyboardIconSprts;// Keyboard 用アイコン

        /// <summary>
        /// ボタンヘルププレハブの画像取得（Enum指定版）
        /// </summary>
        /// <param name="eType">ボタンヘルプタイプのEnum</param>
        /// <returns>対応の画像</returns>
        public Sprite GetButtonHelpSprt(ButtonHelpSprts.Type eType)
        {
            // Only negative values return null; every other value is used directly as the list
            // index.
            var idx = (int)eType;
            if(idx < 0) {
                return null;
            }

            if (Joycon.IsJoystickConnect)
            {
                return xboxIconSprts[idx];
            }
            else
            {
                return keyboardIconSprts[idx];
            }

        }

        /// <summary>
        /// ボタンヘルププレハブの画像取得(String指定版)
        /// </summary>
        /// <param name="szBtnName">ボタン名検索文字</param>
        /// <param name="szKeyName">Key名検索文字</param>
        /// <returns>対応の画像</returns>
        public Sprite GetButtonHelpSprt(string szBtnName, string szKeyName)

        {
            if (Joycon.IsJoystickConnect)
            {
                // Only the name for the active device is resolved, so szKeyName is ignored while a
                // controller is connected and szBtnName is ignored otherwise.
                var expType = GetTypeIndex(szBtnName);
                if(expType < 0 ) {
                    return null;
                }else {
                    return xboxIconSprts[expType];
                }
            }
            else
            {
                var expType = GetTypeIndex(szKeyName);
                if (expType < 0) {
                    return null;
                }
                else {
                    return keyboardIconSprts[expType];
                }

            }
        }

        private int GetTypeIndex(string szName) {
            // With a space-separated name such as "icon button_b_SW" the second word is matched,
            // and any later words are ignored; a name without a space, such as "button_b_SW", is
            // matched whole.
            var szSprt = szName.Split(' ');
            var szSprtName = "";
            if (szSprt.Length > 1)
            {
                szSprtName = szSprt[1];
            }
            else
            {
                szSprtName = szSprt[0];
            }

            // All four suffixes of a button map to one index, so the platform a sprite name was
            // made for does not affect the slot; which list is read depends only on the connection
            // state.
            switch (szSprtName)
            {
                case "button_a_PC":
                case "button_a_PS4":
                case "button_a_SW":
                case "button_a_XBOX":
                    return 0;
                case "button_b_PC":
                case "button_b_SW":
                case "button_b_PS4":
                case "button_b_XBOX":
                    return 1;
                case "button_x_PC":
                case "button_x_SW":
                case "button_x_PS4":
                case "button_x_XBOX":
                    return 2;
                case "button_y_PC":
                case "button_y_SW":
                case "button_y_PS4":
                case "button_y_XBOX":
                    return 3;
                case "button_plus_PC":
                case "button_plus_SW":
                case "button_plus_PS4":
                case "button_plus_XBOX":
                    return 4;
                case "button_minus_PC":
                case "button_minus_SW":
                case "button_minus_PS4":
                case "button_minus_XBOX":
                    return 5;
                case "dpad3_PC":
                case "dpad3_SW":
                case "dpad3_PS4":
                case "dpad3_XBOX":
                    return 6;
                case "dpad3_horizontal_PC":
                case "dpad3_horizontal_SW":
                case "dpad3_horizontal_PS4":
                case "dpad3_horizontal_XBOX":
                    return 7;
                case "dpad3_vertical_PC":
                case "dpad3_vertical_SW":
                case "dpad3_vertical_PS4":
                case "dpad3_vertical_XBOX":
                    return 8;
                case "bumper2_left_PC":
                case "bumper2_left_SW":
                case "bumper2_left_PS4":
                case "bumper2_left_XBOX":
                    return 9;
                case "bumper2_right_PC":
                case "bumper2_right_SW":
                case "bumper2_right_PS4":
                case "bumper2_right_XBOX":
                    return 10;
                case "trigger2_left_PC":
                case "trigger2_left_SW":
                case "trigger2_left_PS4":
                case "trigger2_left_XBOX":
                    return 11;
                case "trigger2_right_PC":
                case "trigger2_right_SW":
                case "trigger2_right_PS4":
                case "trigger2_right_XBOX":
                    return 12;
            }
            // Unmatched names fall through to -1, which the caller turns into a null sprite.
            return -1;
        }
    }
}
