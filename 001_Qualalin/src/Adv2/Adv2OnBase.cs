using UnityEngine;


namespace Qualalin.Adv2
{
    /// <summary>
    /// On系命令の基底クラス
    /// </summary>
    public abstract class Adv2OnBase : MonoBehaviour
    {
        // ===== View API =====

        /// <summary>
        /// My場面データを元に状態を復元
        /// </summary>
        public abstract void Restore();
    }
}
