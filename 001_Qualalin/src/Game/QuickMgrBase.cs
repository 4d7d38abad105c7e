/*
 * Base for managers that skip straight to a mode once loading finishes. When the object is
 * enabled, it stops the BGM and ese sounds and disables Joycon and touch input. It then waits for
 * CoStart, runs CoLoadedProcess, and transitions to the saved load mode.
 */
using Qualalin.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Game
{
    public class QuickMgrBase : ManagerBase
    {
        void OnEnable()
        {
            StartCoroutine(CoTransit());
        }

        public override IEnumerator CoStart()
        {
            // Only the first call sets started, and that releases the wait loop in CoTransit.
            if (started)
            {
                yield break;
            }

            started = true;
        }

        protected virtual IEnumerator CoTransit()
        {
            SoundUtil.Bgm.Stop();
            SoundUtil.Ese.Stop();

            Lib.Joycon.enabled = false;
            TouchRejecter.Instance.Touch(false);

            //ロード完了待ち
            while (!started)
            {
                yield return null;
            }

            //ロード完了
            yield return CoLoadedProcess();

            //モード移行
            Transit(QualalinGame.Instance.gbal.note.loadmode);
        }

        // Loaded完了後に行う処理を記述する
        protected virtual IEnumerator CoLoadedProcess()
        {
            // ロード直後はオートセーブしない
            QualalinGame.Instance.rdev.AutoSaveEnable = false;
            yield return null;
        }
    }
}
