using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FixInputFieldCaret : MonoBehaviour, ISelectHandler
{
    private InputField ipFld;
    private GameObject get_obj;

    public void OnSelect(BaseEventData eventData)
    {
        FixInputFieldSelect();
    }

    public void Awake()
    {
        ipFld = this.gameObject.GetComponent<InputField>();
        // The first child is taken as the text; it must exist and carry a Text component.
        get_obj = gameObject.transform.GetChild(0).gameObject;
    }

    public void FixInputFieldSelect()
    {
        if (ipFld != null)
        {
            RectTransform rT = get_obj.GetComponent<RectTransform>();
            // Empty text is shifted 13 units down; any typed character puts it back at zero.
            if (get_obj.GetComponent<Text>().text == "")
            {
                rT.anchoredPosition = new Vector2(0f, -13f);
                return;
            }
            rT.anchoredPosition = new Vector2(0f, 0f);
        }
    }

    public void FixInputFieldReset()
    {
        if (ipFld != null)
        {
            RectTransform rT = get_obj.GetComponent<RectTransform>();
            rT.anchoredPosition = new Vector2(0f, 0f);
        }
    }

    public void Update()
    {
        // Runs every focused frame so the offset clears as soon as text appears.
        if (ipFld.isFocused)
        {
            FixInputFieldSelect();
        }
    }

}
