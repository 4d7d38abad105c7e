/*
 * Concrete item-info type with no members of its own; all of its behaviour comes from
 * MainMenuUiItemInfoBase.
 */
using UnityEngine;
using Qualalin.Common;

namespace Qualalin.Common
{
    public class MainMenuUiItemInfo : MainMenuUiItemInfoBase
    {
    }
}
