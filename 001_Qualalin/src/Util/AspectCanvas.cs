/*
 * Its Start coroutine waits until QualalinGame reports Started and a Fade instance exists, then
 * ends; Shown activates the serialized objs object.
 */
using Qualalin.Game;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Util;

namespace Qualalin.Util
{
	public class AspectCanvas : SingletonMonoBehaviour<AspectCanvas>
	{
		[SerializeField] private GameObject objs = null;

		protected override void InitAwake()
		{
			base.InitAwake();
		}

		private IEnumerator Start()
		{
			while(!SingletonMonoBehaviour<QualalinGame>.Instance.Started)
			{
				yield return null;
			}

			while(Fade.Instance == null)
			{
				yield return null;
			}
		}

		public void Shown()
		{
			this.objs.SetActive(true);
		}
	}//class AspectCanvas
}
