/*
 * Menu entry whose Pre step only sets isExit to false; everything else is inherited from
 * MainMenuItemMgrBase.
 */
using UnityEngine;
using Qualalin.Game;
using Qualalin.Common;

public class MainMenuItemStatus : MainMenuItemMgrBase {
    /// <summary>
    /// メインメニューの起動の事前処理
    /// </summary>
    protected override void Pre() {

        // ステータスはアイテムを用いた起動であるが、抜けフラグはToにはならない
        isExit = false;
    }
}
