/*
 * Shows a place string by writing it unchanged into the placeText label.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Common;
using Qualalin.Game;
using static Qualalin.Game.PrjAssign;
using Qualalin.Util;

namespace Qualalin.Renka
{
	public class Place : MonoBehaviour {
		[SerializeField]
		private Text placeText;

		public void SetText(string szPlaceStr)
		{
			placeText.text = szPlaceStr;
		}

	}
}
