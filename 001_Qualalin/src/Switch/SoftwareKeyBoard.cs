/*
 * Keeps keyboard input settings in inspector-serialized fields wrapped by plain get/set
 * properties: initial, header and sub text, lengths, prediction, new lines, background blur and
 * preset mode. ShowKeyboard builds a text summary of the length and text settings in a local
 * string, copies initStr into resultStr and returns true, so ResultStr read after the call holds
 * the initial text. Code-point range tables for Japanese, English and Taiwanese input are kept as
 * flat start, end pairs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Switch
{
    public class SoftwareKeyBoard : MonoBehaviour
    {
        /// <summary>
        /// Setting this only changes what the next ShowKeyboard copies into resultStr; ResultStr
        /// keeps its old value until then.
        /// </summary>
        public string InitStr
        {
            get
            {
                return initStr;
            }
            set
            {
                initStr = value;
            }
        }

        public string HeaderStr
        {
            get
            {
                return headerStr;
            }
            set
            {
                headerStr = value;
            }
        }

        public string SubStr
        {
            get
            {
                return subStr;
            }
            set
            {
                subStr = value;
            }
        }

        /// <summary>
        /// The private setter stores nothing, so resultStr changes only through ShowKeyboard or its
        /// serialized inspector value. Before any call it holds whatever was serialized.
        /// </summary>
        public string ResultStr
        {
            get { return resultStr; }
            private set {}
        }

        /// <summary>
        /// Defaults to 4. minLength (default 1) has no property and can only be set in the
        /// inspector.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                maxLength = value;
            }
        }

        public bool IsPredictionEnabled
        {
            get
            {
                return isPredictionEnabled;
            }
            set
            {
                isPredictionEnabled = value;
            }
        }

        public bool IsUseNewLine
        {
            get
            {
                return isUseNewLine;
            }
            set
            {
                isUseNewLine = value;
            }
        }

        /// <summary>
        /// Defaults to true, unlike the other flags.
        /// </summary>
        public bool IsUseBlurBg
        {
            get
            {
                return isUseBlurBg;
            }
            set
            {
                isUseBlurBg = value;
            }
        }

        public bool EnablePreset
        {
            get
            {
                return enablePreset;
            }
            set
            {
                enablePreset = value;
            }
        }

        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// キーボード表示(API用に社外秘を削除済み)
        /// </summary>
        /// <returns>表示成功可否</returns>
        public bool ShowKeyboard()
        {
            //デバッグ用ログ
            string szDebugLog = "";
            szDebugLog = szDebugLog + "textMinLength:" + minLength + "\n";
            szDebugLog = szDebugLog + "textMaxLength:" + maxLength + "\n";
            szDebugLog = szDebugLog + "initialCursorPos:\n";
            szDebugLog = szDebugLog + "headerText:" + headerStr + "\n";
            szDebugLog = szDebugLog + "subText:" + subStr + "\n";
            szDebugLog = szDebugLog + "guideText:\n";
            szDebugLog = szDebugLog + "okText:\n";

            // The result is the initial text, so a null initStr gives a null ResultStr.
            resultStr = initStr;

            // Returns true on every call.
            return true;
        }
        // 初期テキスト
        [SerializeField]
        private string initStr = "";
        // ヘッダー文言
        [SerializeField]
        private string headerStr = "";
        // 説明文言
        [SerializeField]
        private string subStr = "";
        // テキスト最小長
        [SerializeField]
        private int minLength = 1;
        // テキスト最大長
        [SerializeField]
        private int maxLength = 4;

        // 予測変換可否
        [SerializeField]
        private bool isPredictionEnabled = false;
        // 改行可否
        [SerializeField]
        private bool isUseNewLine;
        // 背景をぼかすエフェクトを利用するか
        [SerializeField]
        private bool isUseBlurBg = true;
        // プリセット利用 or カスタム利用
        [SerializeField]
        private bool enablePreset = false;

        // 入力文字列取得結果
        [SerializeField]
        private string resultStr;

        // 日本語入力許可コード
        private static int[] validCodeJp = new int[] { 
            0x3040, 0x309F,     // ひらがな
            0x30A0, 0x30FF,     // カタカナ
            0x4E00, 0x9FFF,     // 常用漢字
        };

        // 英字入力許可コード
        private static int[] validCodeEn = new int[] { 
            0x41, 0x5A,     // A-Z
            0x61, 0x7A,     // a-z
        };

        // 台湾語入力許可コード
        private static int[] validCodeTw = new int[] {
            0x3105, 0x3129,     // 台湾語
            0x4E00, 0x9FFF,     // 常用漢字
        };

        // ２バイト許可する特殊文字
        private static int[] specialCode = new int[] {};
    }
}
