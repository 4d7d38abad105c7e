/*
 * An invisible Graphic: its mesh is emptied, yet its rect can still catch UI raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Util
{
	public class RaycastDetector : Graphic
	{
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			base.OnPopulateMesh(vh);
			vh.Clear();
		}
	}
}
