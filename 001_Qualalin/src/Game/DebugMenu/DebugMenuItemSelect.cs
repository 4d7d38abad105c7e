/*
 * Handles UI events for one row of the debug menu, bound to a DebugMenuItem and the menu root by
 * KeySelectInit. The value handlers follow the same steps: read the item's value, change it, write
 * it back, run CheckLimit on gbal and gbal.note, then read the value again and redraw, so the row
 * shows what remains after those calls. Drawing methods act only when the item's ControlName
 * matches their control kind, and they write to fixed child indices (child 0 holds the input
 * control, child 1 the value text). Bit editing keeps a selected bit index wrapped to 0–7, and
 * most handlers end by clearing the EventSystem selection.
 */
namespace Qualalin.Game.DebugMenu
{
using System;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/**********
* 
* DebugMenuItemSelect
*
**********/
public class DebugMenuItemSelect : MonoBehaviour
{
    /**********
    *
    * publicメソッド
    *
    **********/


    /**********
    * @brief コンポーネント変更
    **********/
    public void OnClickInt(int setRise)
    {
        // The value is dynamic, so the addition is bound at run time to the boxed value's type.
        // For example, a stored int 3 with setRise -1 becomes 2 before SetValue.
        dynamic value = debugMenuItem.GetValue();
        value = value + setRise;
        debugMenuItem.SetValue(value);
        QualalinGame.Instance.gbal.CheckLimit();
        QualalinGame.Instance.gbal.note.CheckLimit();

        value = debugMenuItem.GetValue();
        SetDrawValue(value);
        // Clearing the selected object leaves no UI element focused after the click.
        EventSystem.current?.SetSelectedGameObject(null);
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void OnClickFloat(float setRise)
    {
        dynamic value = debugMenuItem.GetValue();
        // With dynamic binding, an int value plus the float step produces a float, so the type
        // written back follows the arithmetic result.
        value = value + setRise;
        debugMenuItem.SetValue(value);
        QualalinGame.Instance.gbal.CheckLimit();
        QualalinGame.Instance.gbal.note.CheckLimit();

        value = debugMenuItem.GetValue();
        SetDrawValue(value);
        EventSystem.current?.SetSelectedGameObject(null);
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void OnValueChangeFlag()
    {
        object value = debugMenuItem.GetValue();
        // The value read above is discarded and replaced by the toggle's current isOn state from
        // child 0.
        value = this.gameObject.transform.GetChild(0).GetComponent<Toggle>().isOn;
        debugMenuItem.SetValue(value);
        QualalinGame.Instance.gbal.CheckLimit();
        QualalinGame.Instance.gbal.note.CheckLimit();

        value = debugMenuItem.GetValue();
        // If CheckLimit changed the stored flag, ChackDrawToggle sets the toggle back to match it.
        ChackDrawToggle(value);
        EventSystem.current?.SetSelectedGameObject(null);
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void OnClickList()
    {
        // Opens a new window listing this item's child entries through DebugMenuRun on the menu
        // root.
        debugMenu.transform.GetComponent<DebugMenuRun>().CreateWindow(debugMenuItem.Item);
        EventSystem.current?.SetSelectedGameObject(null);
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void OnClickMethod()
    {
        // Invokes with a null argument array, and the return value is ignored.
        debugMenuItem.Invoke(null);
        EventSystem.current?.SetSelectedGameObject(null);
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void OnValueChangeDropDown()
    {
        object value = debugMenuItem.GetValue();
        // The dropdown index is used as a position in Enum.GetValues of the item's Type; index 2
        // picks the third element of that array. Unlike the other value handlers, no CheckLimit or
        // redraw follows.
        value = Enum.GetValues(debugMenuItem.Type).GetValue(this.gameObject.transform.GetChild(0).GetComponent<Dropdown>().value);

        debugMenuItem.SetValue(value);
        EventSystem.current?.SetSelectedGameObject(null);
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void OnclickBack()
    {
        // Four parents up is the container of windows. Its second-to-last child is given
        // OperateSet(true), and then the ancestor three levels up, the window holding this button,
        // is destroyed.
        int childCount = gameObject.transform.parent.parent.parent.parent.transform.childCount;
        gameObject.transform.parent.parent.parent.parent.transform.GetChild(childCount-2).GetComponent<DebugMenuWindowSelect>().OperateSet(true);
        Destroy(gameObject.transform.parent.parent.parent.gameObject);
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void OnclickExit()
    {
        debugMenu.transform.GetComponent<DebugMenuRun>().DebugMenuExit();
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void OnClickByte()
    {
        bitState = Convert.ToInt32(debugMenuItem.GetValue());
        // For example, bitState 5 (binary 101) with bitSelect 1 gives bit 2, which is clear, so
        // the OR gives 7. With bitSelect 0, bit 1 is set, so the AND with its complement gives 4.
        int bit = 1 << bitSelect;
        if ((bitState & bit) == bit)
        {
            bitState = bitState & ~bit;
        }
        else
        {
            bitState = bitState | bit;
        }

        object value = debugMenuItem.GetValue();
        value = bitState;
        // The new bit pattern is passed as an int through SetByte.
        debugMenuItem.SetByte(bitState);
        QualalinGame.Instance.gbal.CheckLimit();
        QualalinGame.Instance.gbal.note.CheckLimit();

        value = debugMenuItem.GetValue();
        SetDrawByte(value);
        EventSystem.current?.SetSelectedGameObject(null);
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void OnClickByteSelect(int setRise)
    {
        // Subtracting means a positive setRise moves toward the lower bit. The wrap sends 0 with
        // setRise 1 to -1 and then to 7, and sends 7 with setRise -1 to 8 and then to 0.
        bitSelect = bitSelect - setRise;
        if (bitSelect < 0)
        {
            bitSelect = bitSelectMax - 1;
        }
        else if (bitSelect >= bitSelectMax)
        {
            bitSelect = 0;
        }
        // Called without a value, so SetDrawByte reads the current value from the item.
        SetDrawByte();
    }
    /**********
    * @brief コンポーネント変更
    **********/
    public void KeySelectInit(DebugMenuItem setItem, GameObject setDebugMenu)
    {
        // Must run before any handler, since each handler dereferences these two fields.
        debugMenuItem = setItem;
        debugMenu = setDebugMenu;
    }

    /**********
    * @brief 要素のテキストの表示名を変更する処理
    **********/
    public void SetDrawCaptionName(GameObject checkObj, string setName)
    {
        // 子オブジェクト無し
        if (checkObj.GetComponentInChildren<Transform>().childCount == 0)
        {
            // GetComponentInChildren<Transform> returns checkObj's own Transform, so this tests
            // whether checkObj has children and stops the recursion at leaves.
            return;
        }

        // The search is depth-first. The return below only leaves the current level, so the
        // caller's loop goes on through the remaining siblings.
        foreach (Transform checkObjChild in checkObj.transform)
        {
            // 検索対象フィールド
            if (checkObjChild.name == "CaptionText")
            {
                checkObjChild.gameObject.GetComponent<Text>().text = setName;
                return;
            }

            // 子オブジェクトを処理
            SetDrawCaptionName(checkObjChild.gameObject, setName);
        }
    }
    /**********
    * @brief 値を表示する処理
    **********/
    public void SetDrawValue(object setValue)
    {
        // Only IntBox and FloatBox rows show a plain value text.
        if (debugMenuItem.ControlName != "IntBox" && debugMenuItem.ControlName != "FloatBox")
        {
            return;
        }

        // 検索対象フィールド
        this.gameObject.transform.GetChild(1).GetComponent<Text>().text = setValue.ToString();
    }
    /**********
    * @brief 値を表示する処理
    **********/
    public void SetDrawByte(object setValue = null)
    {
        if(debugMenuItem.ControlName != "ByteBox")
        {
            return;
        }

        object value;
        if(setValue != null)
        {
            value = setValue;
        }
        else
        {
            value = debugMenuItem.GetValue();
        }

        // The value is padded to at least 8 binary digits. The bit index counts from the right, so
        // bitSelect 0 is the last character.
        string bitData = Convert.ToString(Convert.ToInt32(value), 2).PadLeft(8, '0');
        int forwardLength;
        string forwardStr;
        // For example, value 5 and bitSelect 1 give "00000101", selectStr "1", selectLineStr "0"
        // and forwardStr "000001". The text then reads 000001, a red 0, then 1.
        string selectStr = bitData.Substring(bitData.Length - bitSelect).ToString();
        string selectLineStr = bitData.Substring((bitData.Length - bitSelect) - 1, 1).ToString();
        forwardLength = (bitData.Length - bitSelect) - 1;
        if(forwardLength < 0)
        {
            forwardLength = 0;
        }
        forwardStr = bitData.Substring(0, forwardLength).ToString();

        // A rich-text color tag marks the selected bit in red.
        this.gameObject.transform.GetChild(1).GetComponent<Text>().text = forwardStr + "<color=#ff0000>" + selectLineStr + "</color>" + selectStr;
    }

    /**********
    * @brief 値を表示する処理
    **********/
    public void ChackDrawToggle(object setValue)
    {
        if(debugMenuItem.ControlName != "CheckBox")
        {
            return;
        }

        bool onValueChanged = this.gameObject.transform.GetChild(0).GetComponent<Toggle>().isOn;
        if ( onValueChanged != (Boolean)setValue )
        {
            // The listeners are swapped out while isOn is set, so changing the toggle here does
            // not fire OnValueChangeFlag again. They are restored afterward.
            var toggleEvents =this.gameObject.transform.GetChild(0).GetComponent<Toggle>().onValueChanged;
            this.gameObject.transform.GetChild(0).GetComponent<Toggle>().onValueChanged = new Toggle.ToggleEvent();
            this.gameObject.transform.GetChild(0).GetComponent<Toggle>().isOn = (Boolean)setValue;
            this.gameObject.transform.GetChild(0).GetComponent<Toggle>().onValueChanged = toggleEvents;
        }
    }

    /// <summary>
    /// Adds one dropdown option per public field name of the item's Type. It skips value__, the
    /// instance field that every enum type has for its underlying value, so only the members
    /// remain.
    /// </summary>
    public void CreateDropDownOptions()
    {
        if (debugMenuItem.ControlName != "DropDown")
        {
            return;
        }

	    FieldInfo[] fieldInfo = debugMenuItem.Type.GetFields();
	    for (int index = 0; index < fieldInfo.Length; index++)
        {
            if (fieldInfo[index].Name.Equals("value__"))
            {
                continue;
            }

            this.gameObject.transform.GetChild(0).GetComponent<Dropdown>().options.Add(new Dropdown.OptionData { text = fieldInfo[index].Name });
        }
    }
    /**********
    * privateメンバ変数
    **********/
    DebugMenuItem debugMenuItem;
    GameObject debugMenu;
    /// <summary>
    /// The bit cursor ranges over 8 positions, matching the 8-digit padding in SetDrawByte.
    /// </summary>
    private readonly int bitSelectMax = 8;
    /// <summary>
    /// Bit index counted from the least significant bit. It starts at 0 and stays in 0–7 through
    /// OnClickByteSelect.
    /// </summary>
    private int bitSelect;
    private int bitState;
}
}
