/*
 * An empty UIBehaviour that needs a Text on the same object and also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Qualalin.Util
{
	[RequireComponent(typeof(Text))]
	[ExecuteAlways]
	public class FontOutline : UIBehaviour
	{
	}
}
