/*
 * Adds an inspector-assigned font list indexed by Language.Mode to FontsBase; modes past the list
 * end get the first font, and a null list gives null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Game
{
/// <summary>
/// フォント aseet を持つためのクラス.
/// </summary>
public class PrjFonts : FontsBase
{
	[SerializeField] private List<Font>	fonts2;

	public Font GetFont2(Language.Mode eMode)
	{
		if(fonts2 == null) {
			return null;
		}
		else if((int)eMode >= fonts2.Count) {
			return fonts2[0];
		}
		else {
			return fonts2[(int)eMode];
		}
	}
}
}
