/*
 * Base for per-frame transform animations: Start calls Play when isAwakeOnPlay is set, and while
 * isPlay is true each Update calls the subclass's Run. Axis values are bit flags, so several axes
 * can be combined.
 */
using NaughtyAttributes;
using UnityEngine;

namespace Qualalin
{
	public class AnimationBase :MonoBehaviour
	{
		[SerializeField, EnumFlags]
		public Axis axis;
		[SerializeField]
		public float speed = 0;
		[SerializeField]
		bool isPlay;
		[SerializeField]
		bool isAwakeOnPlay;

		public enum Axis
		{
			X = 1,
			Y = 2,
			Z = 4
		}

		// Use this for initialization
		void Start()
		{
			if (isAwakeOnPlay) { Play(); }
		}

		// Update is called once per frame
		void Update()
		{
			if (isPlay) { Run(); }
		}

		public virtual void Run() { }
		public virtual void Play() { isPlay = true; }
		public virtual void Stop() { isPlay = false; }
		public virtual void Clear() { }
	}
}
