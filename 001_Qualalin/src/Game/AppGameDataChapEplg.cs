using UnityEngine;

namespace Qualalin.Game
{
    /// <summary>
    /// 進行設定
    /// </summary>
    public class AppGameDataChapEplg : AppGameDataChapProg
    {
    }
}
