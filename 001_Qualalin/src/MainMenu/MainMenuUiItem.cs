/*
 * Concrete menu item type with no members of its own; all of its behaviour comes from
 * MainMenuUiItemBase.
 */
using UnityEngine.EventSystems;
using Qualalin.Lib;

namespace Qualalin.Common
{

    public class MainMenuUiItem : MainMenuUiItemBase
    {
    }
}
