/*
 * Runs the language picker. Init either applies a language already saved in player prefs and hides
 * the panel, or preselects one from the Steam client's language, fades the panel in and hands
 * controller focus to it. While the panel is active, Update moves a wrapping cursor over three
 * entries. Each move goes through SetLanguage, which restyles the LanguageSelectItems, swaps the
 * localized texts and title sprite, saves the choice and applies it to the game options at once.
 * Confirming fades the panel out and clears the public selecting flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Util;

namespace Qualalin.Game
{
    public class LanguageSelectMgr : MonoBehaviour
    {
        [SerializeField] int                  languageSelect;
        [SerializeField] List<LanguageSelectItem> languageSelectItems;
        [SerializeField] CanvasGroup              canvasGroup;
        [SerializeField] GameObject               okButton;
        [SerializeField] Text                     titleStr;
        [SerializeField] Text                     helpSelectStr;
        [SerializeField] Text                     helpAStr;
        [SerializeField] List<string>             multilingulTitleStr;
        [SerializeField] List<string>             multilingulHelpSelectStr;
        [SerializeField] List<string>             multilingulTHelpAStr;
        [SerializeField] Image                    titleImg;
        [SerializeField] List<Sprite>             multilingulTitleSpr;

        public IEnumerator Init()
        {
            // -1 means no language was ever stored. Any stored value skips the picker, including
            // one written by an unconfirmed cursor move, because SetLanguage saves on every move.
            languageSelect = PlayerPrefUtil.GetInt("LanguageSelect", -1);

            if (languageSelect != -1)
            {
                // The saved index is cast straight to Language.Mode, so the order of entries in
                // every multilingual list must follow that enum.
                Language.Mode mode = (Language.Mode)PlayerPrefUtil.GetInt("LanguageSelect", 0);
                SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.LanguageMode = mode;
                // With the object inactive, Update no longer reads input, and this branch has no
                // yield, so the coroutine ends at once.
                this.gameObject.SetActive(false);
                selecting                                                            = false;
            }
            else
            {
                // Starts fully transparent so that ModeFin can fade it from 0 to 1.
                canvasGroup.alpha = 0;
                // Only indices 0 to 2 exist: Steam's japanese, english and tchinese codes map to
                // 0, 1 and 2, and any other client language falls back to 1.
                switch (Steamworks.SteamApps.GetCurrentGameLanguage())
                {
                    case "japanese": languageSelect = 0; break;
                    case "english": languageSelect  = 1; break;
                    case "tchinese": languageSelect = 2; break;
                    default: languageSelect         = 1; break;
                }

                if (languageSelect == -1) {
                    languageSelect = 0;
                }

                // Applies and saves the preselection right away, so a stored language exists even
                // if the player never confirms.
                SetLanguage();

                if (okButton != null)
                {
                    okButton.SetActive(true);
                }

                this.gameObject.SetActive(true);
                // Touch and controller input are enabled only after the fade-in has finished.
                yield return ModeFin();
                SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(true);
                // Under an open exit confirm the name is handed back when that dialog
                // closes, as ManagerBase does.
                if (SingletonMonoBehaviour<ExitConfirmManager>.Instance.opened)
                {
                    QualalinGame.Instance.oldJoyconValidName = "LanguageSelect";
                }
                else
                {
                    Lib.Joycon.ValidName = "LanguageSelect";
                }
                Lib.Joycon.enabled   = true;
            }
        }

        void Update()
        {
            // The branches are checked in order, so at most one action runs per frame. Up and Down
            // wrap around three entries: Up at 0 goes to 2, and Down at 2 goes to 0.
            if (Lib.Joycon.Button.GetTrigger(0, Lib.Joycon.DsButton.Y))
            {
                PushOK();
            }
            else if (Lib.Joycon.Button.GetTrigger(0, Lib.Joycon.DsButton.Up)) {
                if(languageSelect-1 < 0) {
                    PushSelect(2);
                }
                else {
                    PushSelect(languageSelect - 1);
                }
            }
            else if (Lib.Joycon.Button.GetTrigger(0, Lib.Joycon.DsButton.Down))
            {
                if(languageSelect+1 < 3) {
                    PushSelect(languageSelect + 1);
                }
                else {
                    PushSelect(0);
                }

            }
        }

        public static void SavePrefLanguage(int languageSelect)
        {
            PlayerPrefUtil.SetInt("LanguageSelect", languageSelect);
            PlayerPrefUtil.Save();
        }

        /// <summary>
        /// Choosing a different index below 3 plays the cursor sound and applies that language.
        /// Choosing the entry that is already current counts as confirmation and calls PushOK.
        /// </summary>
        public void                 PushSelect(int index)
        {
            if (languageSelect != index && index < 3)
            {
                SoundUtil.Sse.Play(UsrDef.SE_CURSOR);
                languageSelect = index;
                SetLanguage();
            }
            else if(languageSelect == index) {
                PushOK();
            }
        }

        /// <summary>
        /// Each list indexed below needs an element at languageSelect, or the indexer throws. The
        /// item list may be shorter, because only its existing entries are restyled.
        /// </summary>
        public void SetLanguage()
        {
            for (int i = 0; i < languageSelectItems.Count; ++i)
            {
                if (i == languageSelect)
                {
                    languageSelectItems[i].Set(true);
                }
                else
                {
                    languageSelectItems[i].Set(false);
                }
            }

            if (titleStr != null)
            {
                titleStr.text = multilingulTitleStr[languageSelect];
            }

            if (helpSelectStr != null)
            {
                helpSelectStr.text = multilingulHelpSelectStr[languageSelect];
            }

            if (helpAStr != null)
            {
                helpAStr.text = multilingulTHelpAStr[languageSelect];
            }

            if (titleImg != null)
            {
                titleImg.sprite = multilingulTitleSpr[languageSelect];
            }

            // Stores first and then reads the stored int back, so the game options receive the
            // same value that was just saved.
            SavePrefLanguage(languageSelect);
            Language.Mode mode = (Language.Mode)PlayerPrefUtil.GetInt("LanguageSelect", 0);
            SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.LanguageMode = mode;
        }

        /// <summary>
        /// Touch input stays blocked after this point and the object stays active, so the selecting
        /// flag turning false is the only sign that the picker has finished.
        /// </summary>
        public void PushOK()
        {
            SoundUtil.Sse.Play(UsrDef.SE_OK);
            SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(false);
            StartCoroutine(ModeFot());
        }

        IEnumerator ModeFot()
        {
            float ftime = 0.0f;
            float f = 0.0f;
            float falpha = 0.0f;

            //フェード
            while (ftime < FADE_TIME)
            {
                ftime += Time.deltaTime;

                // Lerp clamps t to 0..1, so the last step lands exactly on 0. With FADE_TIME 0.25
                // and 0.1 s frames, ftime runs 0.1, 0.2, 0.3 and alpha runs 0.6, 0.2, 0.
                f = Mathf.Lerp(0, 1, ftime / FADE_TIME);

                falpha = 1 - f;

                canvasGroup.alpha = falpha;

                yield return null;
            }
            // Cleared only after the panel is fully transparent.
            selecting = false;
        }

        IEnumerator ModeFin()
        {
            float ftime = 0.0f;
            float f = 0.0f;

            //フェード
            while (ftime < FADE_TIME)
            {
                ftime += Time.deltaTime;

                // Mirror of ModeFot: alpha rises from 0 to 1 over FADE_TIME, and the clamped Lerp
                // ends it at exactly 1.
                f = Mathf.Lerp(0, 1, ftime / FADE_TIME);

                canvasGroup.alpha = f;

                yield return null;
            }
        }

        /// <summary>
        /// Length of each fade in seconds, editable in the inspector. At 0 or below the fade loops
        /// never run and alpha keeps its previous value.
        /// </summary>
        [SerializeField] float FADE_TIME = 0.25f;
        /// <summary>
        /// Starts true and becomes false either when a saved language makes the picker unnecessary
        /// or when the fade-out after confirming ends.
        /// </summary>
        public           bool  selecting = true;


    }
}
