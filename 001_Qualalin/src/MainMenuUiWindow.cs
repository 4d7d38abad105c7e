using UnityEngine;
using Qualalin.Util;

/// <summary>
/// All behaviour comes from the base class.
/// </summary>
public class MainMenuUiWindow : MainMenuUiWindowBase {
}
