/*
 * Groups the localized tables the game uses and adds switching rules on top of LanguageBase.
 * Language skips switching when the Mode enum has one name or fewer. LangChrName replaces the
 * protagonist placeholder with the player's entered name.
 */
using UnityEngine;
using System;

namespace Qualalin.Game
{
	/// <summary>
	/// 日本語・英語の言語対応クラス
	/// </summary>
	public class Languages : MonoBehaviour
	{
		public Language chrName;
		public Language bgText;
		public Language chapter;
		public Language year;
		public Language month;
		public Language saveProg;
		public Language chapTitle;
	}

	public class Language : LanguageBase
	{
		/// <summary>
		/// Counted lazily on the first Change call. The count includes Max, so the current enum
		/// gives 4.
		/// </summary>
		[SerializeField]
		[NaughtyAttributes.ReadOnly]
		int modeCnt = -1;			// 言語数。「enum数が１以下なら対応していない」扱い。
		public override void Change(Language.Mode eMode)
		{
			if (modeCnt < 0)
			{
				modeCnt = Enum.GetNames(typeof(Language.Mode)).Length;
			}
			if (modeCnt <= 1)
			{
				return;
			}
			base.Change(eMode);
		}

		public void Change(Language.Mode eMode, Font font)
		{
			if (modeCnt < 0)
			{
				modeCnt = Enum.GetNames(typeof(Language.Mode)).Length;
			}
			if (modeCnt <= 1)
			{
				return;
			}

			// Selecting the current mode again does nothing. Otherwise texts are switched with the
			// given font, then images, and only after that is the new mode recorded.
			if (langMode == eMode)
			{
				return;
			}

			// テキストの切り替え
			ChangeText(eMode, dataTexts, font);

			// イメージの切り替え
			ChangeImage(eMode, dataImages);

			langMode = eMode;
		}

		// 言語設定
		public enum Mode
		{
			Jp,     // 日本語
			En,     // 英語
			Tw,     // 繁体
			Max,    // 言語数
		}

		// 言語行間調整
		private float[] lineSpacing = new float[] {
			1.0f, 1.0f, 1.0f,
		};
	}

	public class LangChrName : Language
	{
		public override string GetWord(string szJpWord)
		{
			if (szJpWord == "主人公")
			{
				switch(QualalinGame.Instance.penv.options.LanguageMode)
				{
					case Language.Mode.En:
						// English joins first and last name with a space, and Jp and Tw put the
						// last name first with no space. A fixed default name is used only when
						// both names are empty. Any other mode joins last and first with no
						// default.
						if((QualalinGame.Instance.rdev.fname == "") && (QualalinGame.Instance.rdev.lname == ""))
						{
							return "Suzuka Sakuraba";
						}
						else
						{
							return QualalinGame.Instance.rdev.fname + " " + QualalinGame.Instance.rdev.lname;
						}
					case Language.Mode.Jp:
						if ((QualalinGame.Instance.rdev.fname == "") && (QualalinGame.Instance.rdev.lname == ""))
						{
							return "桜庭鈴花";
						}
						else
						{
							return QualalinGame.Instance.rdev.lname + QualalinGame.Instance.rdev.fname;
						}
					case Language.Mode.Tw:
						if ((QualalinGame.Instance.rdev.fname == "") && (QualalinGame.Instance.rdev.lname == ""))
						{
							return "櫻庭鈴花";
						}
						else
						{
							return QualalinGame.Instance.rdev.lname + QualalinGame.Instance.rdev.fname;
						}
					default:
						return QualalinGame.Instance.rdev.lname + QualalinGame.Instance.rdev.fname;
				}
			}
			return base.GetWord(szJpWord);
		}
	}
}
