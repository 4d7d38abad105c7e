/*
 * Main-menu entry that opens the dictionary by waiting on MainMenu's CoDictionaryStart, then sets
 * ReSelect on mainMenuUi once that returns.
 */
using System.Collections;
using Qualalin.Common;

public class MainMenuItemDictionary : MainMenuItemBase {

    /// <summary>
    /// メインメニューの起動
    /// </summary>
    public override IEnumerator CoRun() {
        yield return SingletonMonoBehaviour<MainMenu>.Instance.CoDictionaryStart();

        //アイテム選択を1度解除してから、また選択するようにする
        mainMenuUi.ReSelect = true;
    }
}
