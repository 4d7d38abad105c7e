using System.Collections;
using UnityEngine;


namespace Qualalin.Adv2
{
    /// <summary>
    /// アセットのバインド処理をまとめたクラスです
    /// </summary>
    public class Adv2Bind
    {
        public const int EGBG_CPK_UNIT = 16;  //  1個のバッファのユニット数
        public const int BUSP_CPK_UNIT = 20;  //  立ち絵背景のバッファのユニット数

        /// <summary>
        /// cpkをバインド
        /// </summary>
        /// <param name="eSC"></param>
        /// <param name="data">データ</param>
        public static IEnumerator CoBindCpk(string eSC, Qualalin.Adv.AdvScript.Data data)
        {
            // Yields one frame only; callers that wait on it resume on the next frame.
            yield return null;
        }

        /// <summary>
        /// cpkのバインド解除
        /// </summary>
        public static void UnbindTexCpk()
        {
        }
    }
}
