/*
 * Adds to MainMenuUiBase an enum of menu kinds, numbered from 0 in declaration order, and two key
 * constants for previous and next selection; DictionaryUi polls the same two values to move its
 * word selection.
 */
using UnityEngine;
using Qualalin.Common;

public class MainMenuUi : MainMenuUiBase {

    //メニュー種別
    public enum MenuType {
        Dictionary = 0,        // 辞書
        QLoad,                  // クイックロード
        QSave,                  // クイックセーブ
        Load,                   // ロード
        Save,                   // セーブ
        Option,                 // オプション
        Manual,                 // マニュアル
        ToTitle,                // タイトルへ戻る
        ToOmkEve,               // おみくじイベント
    };

    //キー入力定数
    public const uint SELECT_KEY_PREV = 8192u;
    public const uint SELECT_KEY_NEXT = 32768u;
}
