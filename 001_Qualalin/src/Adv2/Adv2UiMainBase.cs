/*
 * Base for main UI panels that depend on the ADV engine. The Start coroutine polls each frame
 * until Adv2Engine.Instance exists and reports Started. It then stores the engine and sets
 * started, which subclass Update methods check before touching engine.
 */
using System.Collections;
using UnityEngine;


namespace Qualalin.Adv2
{
    /// <summary>
    /// メインUI基底クラス
    /// </summary>
    public class Adv2UiMainBase : Adv2UiBase
    {
        /// <summary>ADV2エンジンへの参照</summary>
        [SerializeField] protected Adv2Engine engine = null;

        protected override void Awake()
        {
            this.engine = null;    //	初期化後にセット

            base.Awake();
        }

        protected virtual IEnumerator Start()
        {
            //	エンジンが取得できるまで待つ
            while (Adv2Engine.Instance == null) { yield return null; }

            //	軽量ストリームアセットのロードを待つ
            while (!Adv2Engine.Instance.Started) { yield return null; }
            this.engine = Adv2Engine.Instance;

            //	正常にStartしたら各Update関数が動く
            this.started = true;
        }
    }
}
