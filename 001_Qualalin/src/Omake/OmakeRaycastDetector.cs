/*
 * A Graphic subclass that adds nothing, so it acts as a plain Graphic for UI raycasts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using HeaderAttribute = UnityEngine.HeaderAttribute;


namespace Qualalin.Omake
{
	public class OmakeRaycastDetector : Graphic
	{
	}
}
