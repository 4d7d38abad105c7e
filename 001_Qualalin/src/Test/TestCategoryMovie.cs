/*
 * Test row that plays the chosen movie on a screen object and waits for it to end. The movie id is
 * the item name lower-cased with "mov_" removed. The completion callback clears playing, which
 * ends the wait and hides the screen.
 */
using UnityEngine;
using System.Collections;
using NaughtyAttributes;

namespace Qualalin.Test
{
	public class TestCategoryMovie : TestCategoryBase
	{
		#region SerializeField
		[SerializeField] private GameObject	movieScreenImageObj					;
		[SerializeField][ReadOnly] private bool playing								;
		#endregion

		protected override System.Collections.IEnumerator CoSelectRun()
		{
			movieScreenImageObj.SetActive(true);

			playing = true;

			SingletonMonoBehaviour<Lib.QualalinLib>.Instance.mwsfd.Play(
				GetItemName(itemIndex).ToLower().Replace("mov_",""),
				3, () =>
				{
					playing = false;
				},
				movieScreenImageObj, false
			);

			while(playing)
            {
				yield return null;
            }

			movieScreenImageObj.SetActive(false);
		}
	}
}
