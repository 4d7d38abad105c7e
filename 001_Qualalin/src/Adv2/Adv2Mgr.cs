/*
 * Registers itself as Adv2Engine's Mgr on Start, attaches lucyFcObj as Lucy's FACE object while
 * enabled and detaches it when disabled, and holds dictionary mode: a word list plus an icon shown
 * in the window, the digest view and a help object. SetDictionary switches the mode and calls
 * SetDictIcon to keep those icons in step.
 */
namespace Qualalin.Adv2
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Qualalin.Game;

    public class Adv2Mgr : Adv2MgrBase
    {
        [SerializeField, Header("Renka")] private GameObject lucyFcObj = null;

        [SerializeField, Header("Dictionary")] private bool isDictionary = false;                     // 辞書モード
        [SerializeField]                       private List<GameObject> dictionaryHelpObjs = null;
        [SerializeField]                       private GameObject dictionaryHelpObj = null;
        [SerializeField]                       private List<string> dictWords = null;


        //======================
        // コルーチン実行
        //======================
        protected override IEnumerator Start()
        {
            SingletonMonoBehaviour<Adv2Engine>.Instance.Mgr = this;

            return base.Start();
        }

        //======================
        // アクティブ化
        //======================
        void OnEnable()
        {
            SingletonMonoBehaviour<QualalinGame>.Instance.lucy.ChngLucyInfo(Lucy.Type.FACE, lucyFcObj, 0.0f, 0.0f);

            // 回想の立ち絵の表情
            if (UsrDef.EnumTryParse("CC", "CC_ADV_XFRT", out int iResult))
            {
                // ccter is set only when UsrDef resolves "CC_ADV_XFRT" under "CC"; otherwise it
                // keeps its previous value.
                SingletonMonoBehaviour<QualalinGame>.Instance.gbal.ccter.Set(iResult, 0);
            }
        }

        //======================
        // 非アクティブ化
        //======================
        void OnDisable()
        {
            // Detaches the FACE object only while the QualalinGame instance is not null.
            if (SingletonMonoBehaviour<QualalinGame>.Instance != null)
            {
                SingletonMonoBehaviour<QualalinGame>.Instance.lucy.ChngLucyInfo(Lucy.Type.FACE, null, 0.0f, 0.0f);
            }
        }

        protected override void ButtonHelpModeIni()
        {
            base.ButtonHelpModeIni();
            // Uses the first dictionary help object when the first button help is active and the
            // second otherwise, and hides it until SetDictIcon shows it.
            dictionaryHelpObj = buttonHelps[0].gameObject.activeSelf ? dictionaryHelpObjs[0] : dictionaryHelpObjs[1];
            dictionaryHelpObj.SetActive(false);
        }


        public bool IsDictionary
        {
            get { return isDictionary; }
        }
        public string[] DictWords
        {
            // Returns a new array, so callers cannot change the stored list.
            get { return dictWords.ToArray(); }
        }

        public void SetDictionary(List<string> words)
        {
            // A null or empty list turns dictionary mode off and clears the stored words; any
            // other list is copied, so later changes to words do not affect it.
            if (words != null &&
                words.Count > 0)
            {
                isDictionary = true;
                dictWords = new List<string>(words);
                SetDictIcon(true);
            }
            else
            {
                isDictionary = false;
                dictWords.Clear();
                SetDictIcon(false);
            }
        }

        public void SetDictIcon(bool bActive)
        {
            uiWindow?.SetDictIcon(bActive);
            uiDigest?.SetDictIcon(bActive);
            dictionaryHelpObj?.SetActive(bActive);
        }
    }
}
