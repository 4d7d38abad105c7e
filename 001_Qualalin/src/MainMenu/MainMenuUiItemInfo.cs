using UnityEngine;
using Qualalin.Common;

namespace Qualalin.MainMenu
{
    /// <summary>
    /// All behaviour comes from the base class.
    /// </summary>
    public class MainMenuUiItemInfo : MainMenuUiItemInfoBase
    {
    }
}
