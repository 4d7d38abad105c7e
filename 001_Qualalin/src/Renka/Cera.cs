/*
 * Builds one line of chapter, year and month words into allText, using the word tables in
 * QualalinGame, from either the current note or given values. Check runs first and blanks the text
 * when a value is out of range. In Adv2 mode with a script name starting with OMAKE, the chapter
 * word is dropped and three spaces lead instead. English puts the month before the year with a
 * comma, and every other language mode keeps year then month.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Common;
using Qualalin.Game;
using static Qualalin.Game.PrjAssign;
using Qualalin.Util;

namespace Qualalin.Renka
{
	public class Cera : MonoBehaviour {
		[SerializeField]
		private Text chapText;

		[SerializeField]
		private Text yearText;

		[SerializeField]
		private Text monthText;

		[SerializeField]
		private Text allText;
		
		public void SetText()
		{
			SetText(
				QualalinGame.Instance.gbal.note.chapter,
				QualalinGame.Instance.gbal.note.year,
				QualalinGame.Instance.gbal.note.month
				);
		}

		public bool Check(PrjAssign.Chapter eChapter, PrjAssign.Year eYear, PrjAssign.Month eMonth)
		{
			// Accepted ranges are 0 to 22 for chapter, 0 to 12 for year and 0 to 17 for month, all
			// inclusive; a year of 13, for example, fails and blanks the text.
			if (((int)eChapter < 0 || ((int)eChapter) > 22) || ((int)eYear < 0 || ((int)eYear) > 12) || ((int)eMonth < 0 || ((int)eMonth) > 17))
			{
				return false;
			}
			return true;
		}

		public void SetText(PrjAssign.Chapter eChapter, PrjAssign.Year eYear, PrjAssign.Month eMonth)
		{
			if (!Check(eChapter, eYear, eMonth))
			{
				allText.text = "";
				return;
			}
			if(SingletonMonoBehaviour<Qualalin.Game.Process>.Instance.NowMode == Qualalin.Game.Process.Mode.Adv2 &&
			   SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptInf.scriptName.StartsWith("OMAKE"))
			{
				switch (QualalinGame.Instance.penv.options.LanguageMode)
				{
					case Language.Mode.Tw:
					case Language.Mode.Jp:
					default:
						// With year word Y and month word M this yields "   Y   M".
						allText.text = "   " + QualalinGame.Instance.languages.year.GetWord((int)eYear) + "   " + QualalinGame.Instance.languages.month.GetWord((int)eMonth);
						break;
					case Language.Mode.En:
						allText.text = "   " + QualalinGame.Instance.languages.month.GetWord((int)eMonth) + ", " + QualalinGame.Instance.languages.year.GetWord((int)eYear);
						break;
				}
			}
			else
			{
				switch (QualalinGame.Instance.penv.options.LanguageMode)
				{
					case Language.Mode.Tw:
					case Language.Mode.Jp:
					default:
						allText.text = QualalinGame.Instance.languages.chapter.GetWord((int)eChapter) + "   " + QualalinGame.Instance.languages.year.GetWord((int)eYear) + "   " + QualalinGame.Instance.languages.month.GetWord((int)eMonth);
						break;
					case Language.Mode.En:
						// English order is chapter, three spaces, month, a comma and space, then
						// year.
						allText.text = QualalinGame.Instance.languages.chapter.GetWord((int)eChapter) + "   " + QualalinGame.Instance.languages.month.GetWord((int)eMonth) + ", " + QualalinGame.Instance.languages.year.GetWord((int)eYear);
						break;
				}
			}
		}
	}
}
