/*
 * Debug panel for SoftwareKeyBoard: on Start it matches child toggles by GameObject name and syncs
 * them with the keyboard's settings. UI callbacks write toggle states into the referenced
 * keyboard, and the buttons open the keyboard with sample settings or clear or fill the result
 * text. Both serialized references must be assigned in the inspector, or the handlers throw on
 * first use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;

namespace Qualalin.Switch
{
    public class SoftwareKeyBoardDbg : MonoBehaviour
    {
        [SerializeField]
        private SoftwareKeyBoard swkbd = null;

        [SerializeField]
        private Text resultText = null;

        /// <summary>
        /// Conditional("DEBUG") drops only direct C# calls when DEBUG is undefined; Unity's Start
        /// message and inspector-wired UI events still invoke these methods.
        /// </summary>
        [Conditional("DEBUG")]
        void Start()
        {
            // Without an includeInactive argument only active components are returned, including
            // any on this object itself.
            Toggle[] toggles = this.gameObject.GetComponentsInChildren<Toggle>();
            Dropdown[] dropdowns = this.gameObject.GetComponentsInChildren<Dropdown>();

            foreach (var toggle in toggles)
            {
                switch (toggle.gameObject.name)
                {
                    // Preset and Custom toggles push into the keyboard only when they are on,
                    // while NewLine and BlurBg toggles are set from the keyboard's values. Toggles
                    // with other names are ignored.
                    case "Toggle Preset":
                        if (toggle.isOn)
                        {
                            swkbd.EnablePreset = true;
                        }
                        break;
                    case "Toggle Custom":
                        if (toggle.isOn)
                        {
                            swkbd.EnablePreset = false;
                        }
                        break;
                    case "Toggle NewLine":
                        toggle.isOn = swkbd.IsUseNewLine;
                        break;
                    case "Toggle BlurBg":
                        toggle.isOn = swkbd.IsUseBlurBg;
                        break;
                }
            }

            foreach (var dropdown in dropdowns)
            {
                switch (dropdown.gameObject.name)
                {
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs on any value change, so switching this toggle off also enables the preset.
        /// </summary>
        [Conditional("DEBUG")]
        public void OnValueChangedSettingPreset(Toggle toggle)
        {
            swkbd.EnablePreset = true;
        }

        [Conditional("DEBUG")]
        public void OnValueChangedSettingCustom(Toggle toggle)
        {
            swkbd.EnablePreset = false;
        }

        [Conditional("DEBUG")]
        public void OnValueChangedPreset(Dropdown dropdown)
        {
        }

        [Conditional("DEBUG")]
        public void OnValueChangedInputFormMode(Dropdown dropdown)
        {
        }

        [Conditional("DEBUG")]
        public void OnValueChangedKeyboardMode(Dropdown dropdown)
        {
        }

        [Conditional("DEBUG")]
        public void OnValueChangedInvalidChar(Toggle toggle)
        {
        }

        [Conditional("DEBUG")]
        public void OnValueChangedIsPredictionEnabled(Toggle toggle)
        {
            swkbd.IsPredictionEnabled = toggle.isOn;
        }

        [Conditional("DEBUG")]
        public void OnValueChangedUseNewLine(Toggle toggle)
        {
            swkbd.IsUseNewLine = toggle.isOn;
        }

        [Conditional("DEBUG")]
        public void OnValueChangedUseBlurBg(Toggle toggle)
        {
            swkbd.IsUseBlurBg = toggle.isOn;
        }

        /// <summary>
        /// Sets max length 11 and sample texts, then shows the keyboard. Because ShowKeyboard
        /// copies InitStr to ResultStr, each click appends the initial text and a newline to
        /// resultText.
        /// </summary>
        [Conditional("DEBUG")]
        public void OnClickedApletOpen()
        {
            swkbd.MaxLength = 11;
            swkbd.InitStr = "田中";
            swkbd.HeaderStr = "Please iniput family-name.";
            swkbd.SubStr = "Ex: Tanaka.";
            swkbd.ShowKeyboard();

            var resultStr = swkbd.ResultStr;
            resultText.text += resultStr + "\n";
        }

        [Conditional("DEBUG")]
        public void OnClickedTextClear()
        {
            resultText.text = "";
        }

        [Conditional("DEBUG")]
        public void OnClickedTextDefault()
        {
            // Replaces any accumulated results with a fixed multi-line sample of symbols, Greek
            // letters and ASCII punctuation.
            resultText.text = "１２３４６５７８９０-\n！＠＃＄％＾＆＊（）＿\n~｀＝\\＋｛｝｜［］\n＜＞；：\":，．？／\n" +
                "?!?!,.@#%&-\n" +
                "()[];:'‘’??\n\\/{}・…\"“”?_\n<>≪≫←→↑↓⇒⇔~\n$￠?￡\\????|^\n´`+-×÷=±∞√￢\n∀⊂⊃∴∵⌒μ№°′∂\n123???*♪♭♀♂\n" +
                "○●◎□■◇◆△▲▽▼\n☆★??cR?§¶†〒\nαβγδεζηθικλ\nμνξοπρστυφχ\nψω\n" +
                "ΑΒΓΔΕΖΗΘΙΚΛ\nΜΝΞΟΠΡΣΤΥΦΧ\nΨΩ\n" +

                "1234567890-\n" +
                "!@#$%^&*()_\n" +
                "~`=\\+{}|[]\n" +
                "<>;:\"',.?/";
        }
    }
}
