/*
 * Place UI driving a Cera text; Init and Restore reset it to CHAP_ED with MAX year and month.
 */
using UnityEngine;

using Qualalin.Game;
using Qualalin.Util;
using Qualalin.Renka;

namespace Qualalin.Adv2
{
	public class Adv2UiXCera : Adv2UiXPlaceBase
	{
		[SerializeField] private Cera cera;

		protected override void Init(bool bActive = false)
		{
			base.Init(bActive);
			cera.SetText(PrjAssign.Chapter.CHAP_ED, PrjAssign.Year.MAX, PrjAssign.Month.MAX);
		}

		public override void Restore()
		{
			Init(false);
		}

		public void Draw(
			PrjAssign.Chapter eChapter, PrjAssign.Year eYear, PrjAssign.Month eMonth,
			float fDuration, float fWaitTime
		)
		{
			// Check runs before SetText updates the values; true selects the chap draw type, false
			// an empty one.
			string szType = (cera.Check(eChapter, eYear, eMonth) == true) ? "chap" : "";
			Draw(szType, fDuration, fWaitTime);
			cera.SetText(eChapter, eYear, eMonth);
		}

	}
}
