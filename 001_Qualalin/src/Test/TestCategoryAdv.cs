/*
 * Lists adventure scenes from the base item list with its first three entries hidden. Selecting a
 * scene fades out, configures the adventure player for that scene, pushes the scene's follow-up
 * mode and switches the process to the adventure mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Game;
using static Qualalin.Game.Process;

namespace Qualalin.Test {
	public class TestCategoryAdv : TestCategoryBase {
        protected override IEnumerator CoSelectRun() {
            int result_idx;
            // Enumを特定できない場合は何もしない
            if(UsrDef.EnumTryParse("SC", GetItemName(itemIndex), out result_idx) == false || result_idx < 0)
                yield break;
            
            yield return CoFot();
            string evt_name = GetItemName(itemIndex);
            
            QualalinGame.Instance.gbal.adv2.AdvSetting(evt_name, "", thisMode, false);
            // The script's next mode is pushed onto the process stack and also stored as the last
            // mode before the transit to Mode.Adv2.
            Process.Push(QualalinGame.Instance.gbal.adv2.scriptEnv.nextMode);
            QualalinGame.Instance.rdev.lastMode = QualalinGame.Instance.gbal.adv2.scriptEnv.nextMode;
            Process.Instance.Transit(Mode.Adv2);
        }

        public override void Init() {
            base.Init();
            itemIndex = QualalinGame.Instance.rdev.tst.itemIndexs[0];
        }

        protected override int GetItemMax() {
            // GetItemMax and GetItemName shift by the same three entries. For example, item 0 here
            // reads base item 3, and a base list of 10 items shows 7.
            return base.GetItemMax() - 3;
        }
        protected override string GetItemName(int iItem) {
            return base.GetItemName(iItem + 3);
        }

        public override void InputStart() {
            itemSelecting = false;
            // The cursor starts on the last visible item, and the item is drawn as selected
            // straight away.
            itemIndex = itemMax - 1;
            DrawItem(true);
        }
    }
}
