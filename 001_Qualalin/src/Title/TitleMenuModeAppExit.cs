/*
 * Runs the exit confirmation window as this menu mode and ends when that window's coroutine
 * finishes.
 */
using System.Collections;
using UnityEngine;

using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Title
{
    public class TitleMenuModeAppExit : TitleMenuModeBase
    {
        public override IEnumerator CoRun()
        {
            yield return ExitConfirmManager.Instance.OpenExitConfirmWindow();
        }
    }

}
