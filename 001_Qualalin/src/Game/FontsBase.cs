/*
 * Returns the font at the list index equal to the language mode's integer value, or the first font
 * when that index is past the end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Game
{
	public class FontsBase : MonoBehaviour
	{
		[SerializeField] List<Font> fonts;

		public virtual Font GetFont(Language.Mode eMode)
		{
			if ((int)eMode >= fonts.Count) return fonts[0];
			return fonts[(int)eMode];
		}
	}
}
