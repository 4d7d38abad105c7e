/*
 * Test row that fades out, disables input and hands control to Process.Transit for the configured
 * mode.
 */
using UnityEngine;

namespace Qualalin.Test
{
	public class TestCategoryTransit : TestCategoryBase
	{
		#region SerializeField
		[SerializeField] private Game.Process.Mode		transitMode                             ;
		#endregion

		public override System.Collections.IEnumerator CoRun()
		{
			yield return CoFot();
			SingletonMonoBehaviour<Game.Process>.Instance.Transit(transitMode);
		}
	}
}
