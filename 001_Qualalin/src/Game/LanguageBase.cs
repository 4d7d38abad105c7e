/*
 * Swaps UI fonts, texts and sprites for a language mode and looks up translated words, using
 * per-element lists indexed by the mode's integer value. Change chooses the mode, taking it from
 * the player options when none is given, and skips the work if that mode is already applied. It
 * then runs ChangeText with the font from the Process singleton's font table, followed by
 * ChangeImage. The GetWord overloads resolve a word either by its key string or by its position in
 * dataWords.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Util;

namespace Qualalin.Game
{
	public class LanguageBase : MonoBehaviour
    {
		/// <summary>
		/// Base for the serialized entries; IsEmpty returns false here, so a plain entry never
		/// counts as empty.
		/// </summary>
		[System.Serializable]
        public class DataBase
        {
			public virtual bool IsEmpty() { return false; }
		}

		[System.Serializable]
		public class DataWord : DataBase
		{
			public string ui;
			public List<string> words;

			public DataWord() : base() {
				ui = "";
				words = new List<string>();
			}

			/// <summary>
			/// Empty only when ui equals "" and every word is null or empty; a null ui is not equal
			/// to "", so it returns false.
			/// </summary>
			public override bool IsEmpty()
			{
				if (ui != "") return false;
				int len = words.Count;
				for (int i=0; i<len; ++i) {
					if (!string.IsNullOrEmpty(words[i])) return false;
				}
				return true;
			}
		}

		[System.Serializable]
		public class DataText : DataBase
		{
			public Text ui;
			public List<string> texts;
			
			public DataText() : base() {
				ui = null;
				texts = new List<string>();
			}

			public DataText(Text ui) : base()
			{
				this.ui = ui;
				texts = new List<string>();
			}

			public override bool IsEmpty()
			{
				if (ui != null) return false;
				int len = texts.Count;
				for (int i = 0; i < len; ++i) {
					if (!string.IsNullOrEmpty(texts[i])) return false;
				}
				return true;
			}
		}

		[System.Serializable]
		public class DataImage : DataBase
		{
			public Image ui;
			public List<Sprite> sprts;

			public DataImage() : base() {
				ui = null;
				sprts = new List<Sprite>();
			}

			public override bool IsEmpty()
			{
				if (ui != null) return false;
				int len = sprts.Count;
				for (int i = 0; i < len; ++i) {
					if (sprts[i] != null) return false;
				}
				return true;
			}
		}

		[SerializeField] protected Language.Mode langMode;

		[SerializeField] protected List<DataWord> dataWords;
		[SerializeField] protected List<DataText> dataTexts;
		[SerializeField] protected List<DataImage> dataImages;

		[SerializeField] protected List<string> excludeObjNames;

		/// <summary>
		/// False until the first Change, so that first call applies even when langMode already
		/// equals the requested mode.
		/// </summary>
		bool isInit;

		void Awake()
		{
			isInit = false;
		}

		public virtual void Change()
		{
			this.Change(QualalinGame.Instance.penv.options.LanguageMode);
		}

		public virtual void Change(Language.Mode eMode)
		{
			if (isInit && langMode == eMode) return;
            ChangeText(eMode, dataTexts, Process.Instance.fonts.GetFont(eMode));
			ChangeImage(eMode, dataImages);
			langMode = eMode;
			isInit = true;
		}

		protected virtual void ChangeText(Language.Mode eMode, List<DataText> datas, Font font)
		{
			if (datas != null) {
				int len = datas.Count;
				for (int i = 0; i < len; ++i) {
					if (datas[i].ui == null) continue;
					if (font != null) datas[i].ui.font = font;
					// An entry with too few texts keeps its current string but still receives the
					// new font; for example, mode value 2 with two texts leaves the text
					// unchanged.
					if (datas[i].texts != null && (int)eMode < datas[i].texts.Count) {
						datas[i].ui.text = datas[i].texts[(int)eMode];
					}
				}
			}
		}

		protected virtual void ChangeImage(Language.Mode eMode, List<DataImage> datas)
		{
			if (datas != null) {
				int len = datas.Count;
				for (int i = 0; i < len; ++i) {
					if (datas[i].ui == null) continue;
					if (datas[i].sprts != null && (int)eMode < datas[i].sprts.Count) {
						datas[i].ui.sprite = datas[i].sprts[(int)eMode];
						// Resizes the image to the new sprite's native pixel dimensions.
						datas[i].ui.SetNativeSize();
					}
				}
			}
		}


		protected virtual void LineSpacing() { }

		public virtual string GetWord(string szJpWord, Language.Mode eMode)
		{
			// Matches on the ui field, so the key is the string stored there; when no entry
			// matches, the key itself is returned untranslated.
			var src = dataWords.Find(x => x.ui == szJpWord);
			if(src != null) return src.words[(int)eMode];
			return szJpWord;
		}

		public virtual string GetWord(int iIndex, Language.Mode eMode)
		{
			// An index past the end yields an empty string instead of a lookup.
			if (iIndex >= dataWords.Count) return "";
			return dataWords[iIndex].words[(int)eMode];
		}

		public virtual string GetWord(string szJpWord)
		{
			return GetWord(szJpWord, QualalinGame.Instance.penv.options.LanguageMode);
		}

		public virtual string GetWord(int iIndex)
		{
			return GetWord(iIndex, QualalinGame.Instance.penv.options.LanguageMode);
		}


		public virtual string GetTextJp(int iIndex)
		{
			// Reads slot 0 of the entry's texts, the slot used by the mode whose integer value is
			// zero.
			return dataTexts[iIndex].texts[0];
		}


	}
}
