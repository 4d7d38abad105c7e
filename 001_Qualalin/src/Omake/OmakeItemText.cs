/*
 * Shows an item title split on '@' across several Text components. The last part is replaced by a
 * placeholder constant until the item is unlocked, and all parts are coloured by selection state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;

namespace Qualalin.Omake
{
	public class OmakeItemText : MonoBehaviour
	{
		const string HATENA_STRING = "？？？？";

		[SerializeField] Language language;

		[SerializeField] List<Text> text;
		[SerializeField] List<Color> color;

		public void SetData(string szStr, bool bOpen)
		{
			string[] split = szStr.Split('@');
			// A title whose part count differs from the Text count is ignored; only the last part
			// goes through language.GetWord.
			if (text.Count == split.Length)
			{
				int iMax = text.Count;

				for (int i = 0; i < iMax - 1; ++i)
				{
					text[i].text = split[i];
				}
				int iPart = iMax - 1;
				string sTxt = split[iPart];
				if (language != null)
				{
					sTxt = language.GetWord(split[iPart]);
				}
				text[iPart].text = bOpen ? sTxt : HATENA_STRING;
			}
		}

		public void SetActive(bool bActive)
		{
			int iNo = bActive ? 1 : 0;
            int iMax = text.Count;

			for (int i = 0; i < iMax; ++i)
			{
                text[i].color = color[iNo];
            }
        }
	}
}
