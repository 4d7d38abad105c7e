/*
 * One text row of the digest panel. Init blanks its text, and the visibility and clear overrides
 * of the base text window are left empty.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Qualalin.Game;

namespace Qualalin.Adv2 {
	public class Adv2UiDigestWindow : Adv2UiTextWindowBase {
		[SerializeField]
		private Adv2UiDigestBase digestBase;                //ノベル全体

		/// <summary>
		/// Called by the digest base on reset and when CoNext recycles the top row.
		/// </summary>
		public virtual void Init(){
			text.text = "";
		}

		protected override void Awake(){
			base.Awake();
		}

		public override void Start(){

		}

		public override void Clear(){

		}

		public override IEnumerator CoOff(float fTime = 0.2f) {
			return null;
		}

		public override IEnumerator CoOn(float fTime = 0.2f) {
			return null;
		}

		public override void AlphaUpdate(){

		}

		public override void On(){

		}

		public override void Off(){

		}
	}

}
