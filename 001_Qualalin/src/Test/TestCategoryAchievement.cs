/*
 * Shows an OK/Cancel confirm dialog that, on OK, clears every achievement through the achievement
 * manager singleton, and holds the coroutine until that dialog closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Game;

namespace Qualalin.Test {
	public class TestCategoryAchievement : TestCategoryBase {
        private void Awake() {
           this.gameObject.SetActive(true);
        }

        public override IEnumerator CoRun() {
            string dialog_name = "";

            // The first callback stores the dialog's name, which the wait loop below uses to poll
            // this exact dialog; Cancel runs an empty callback and changes nothing.
            yield return CmnDialog.CoShown((name) => dialog_name = name, 
                                           "実績をすべてクリアします。",
                                           CmnDialog.ButtonType.OkCancel,
                                           () => SingletonMonoBehaviour<SteamManagerQualalin>.Instance.AllClearAchievement(),
                                           () => { });

            while(CmnDialog.IsBusy(dialog_name) == true) { yield return null; }
        }
    }
}
