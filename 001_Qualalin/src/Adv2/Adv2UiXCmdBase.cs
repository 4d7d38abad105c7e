using UnityEngine;
using Qualalin.Game;


namespace Qualalin.Adv2
{
    /// <summary>
    /// X系UI演出命令基底クラス
    /// </summary>
    public abstract class Adv2UiXCmdBase : MonoBehaviour
    {
        // ===== View API =====

        /// <summary>
        /// My場面データを元に状態を復元
        /// </summary>
        public abstract void Restore();
    }
}
