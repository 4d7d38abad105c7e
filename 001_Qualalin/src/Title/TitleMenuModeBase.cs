/*
 * Base for title menu modes. The default CoRun sets isRunning and then yields each frame until a
 * subclass clears it, and Awake makes each instance start with the flag off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Title
{
    /// <summary>
    /// Title画面メニュー処理モードベースクラス
    /// </summary>
    public class TitleMenuModeBase : MonoBehaviour
    {
        protected bool isRunning = false;

        //-----------------------------------------------------------------------
        // 基底メソッド
        //-----------------------------------------------------------------------
        protected void Awake( ){
            isRunning = false;
        }

        /// <summary>
        /// 拡張処理のデフォルトコルーチン
        /// </summary>
        public virtual IEnumerator CoRun()
        {
            isRunning = true;
            while ( isRunning )
            {
                yield return null;
            }
        }
    }

}
