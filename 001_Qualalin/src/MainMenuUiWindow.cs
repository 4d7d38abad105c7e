/*
 * Concrete window type with no members of its own; all of its behaviour comes from
 * MainMenuUiWindowBase.
 */
using UnityEngine;
using Qualalin.Common;

public class MainMenuUiWindow : MainMenuUiWindowBase {
}
