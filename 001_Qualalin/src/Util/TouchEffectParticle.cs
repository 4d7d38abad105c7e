using UnityEngine;

namespace Qualalin.Util
{
    /// <summary>
    /// 管理用クラス
    /// </summary>
    public class TouchEffectParticle : MonoBehaviour
    {
    }
}
