/*
 * Concrete digest panel that adds nothing to Adv2UiDigestBase.
 */
using DG.Tweening;
using UnityEngine;
using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Adv2 {
	public class Adv2UiDigest : Adv2UiDigestBase {
	}
}
