// Stand-in for the third-party HyphenationJpn script (plain: GetText breaks the text to the rect width, keeping closing marks off line starts, and sets it on the Text).
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class HyphenationJpn : UIBehaviour
{
    const string noLineStart = "、。，．,.!?！？」』）)]}〕〉》】ーぁぃぅぇぉっゃゅょァィゥェォッャュョ・：；:;";

    public void GetText(string str)
    {
        var text = GetComponent<Text>();
        float width = text.rectTransform.rect.width, line = 0f;
        var sb = new StringBuilder();
        foreach (char c in str ?? "")
        {
            float w = Text.Width(c.ToString(), text.fontSize);
            if (c == '\n') line = 0f;
            else if (line > 0f && line + w > width && noLineStart.IndexOf(c) < 0) { sb.Append('\n'); line = 0f; }
            sb.Append(c);
            if (c != '\n') line += w;
        }
        text.text = sb.ToString();
    }
}
