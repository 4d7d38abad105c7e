/*
 * Base for engine-bound Adv2 behaviours: Awake clears started and runs the InitAwake hook, then
 * the Start coroutine waits for InitStart to finish before setting started, which Started exposes.
 */
using UnityEngine;
using System.Collections;
using Qualalin.Util;
using Qualalin.Game;

namespace Qualalin.Adv2
{
	public abstract class Adv2ClassBase : MonoBehaviour
	{
		[SerializeField] [NaughtyAttributes.ReadOnlyAttribute] protected bool	started;
		public bool Started { get {return started;}}
		[SerializeField] protected Adv2Engine engine;
		private void Awake()
		{
			started = false;
			InitAwake();
		}
		protected virtual void InitAwake(){}

		private IEnumerator Start()
		{
			yield return InitStart();
			started = true;
		}
		protected virtual IEnumerator InitStart()
		{
			yield return null;
		}
		public abstract void Init();
	}
}
