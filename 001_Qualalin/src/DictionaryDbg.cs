/*
 * Opens DictionaryUi once the Process singleton reports Started, passing no cancel callback and
 * advDictWords as the extra word list. The inspector button fills advDictWords by splitting
 * advDictWord on commas, with no trimming of spaces.
 */
using System.Collections;
using UnityEngine;
using Qualalin;
using Qualalin.Game;

namespace Qualalin {
    public class DictionaryDbg : MonoBehaviour {
        [SerializeField] DictionaryUi ui;

        [SerializeField] bool started;
        [SerializeField] private string[] advDictWords;
        [SerializeField] private string advDictWord; // カンマ区切り

        private IEnumerator Start() {
            while (!SingletonMonoBehaviour<Process>.Instance.Started) {
                yield return null;
            }
            started = true;

            StartCoroutine(ui.CoOpen(null, advDictWords));

        }

        [NaughtyAttributes.Button("カンマ区切りを配列に変換", NaughtyAttributes.EButtonEnableMode.Always)]
        public void DictWordTextToList() {
            advDictWords = advDictWord.Split(',');
        }
    }
}
