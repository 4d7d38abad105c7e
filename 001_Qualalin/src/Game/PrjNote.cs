/*
 * Extends the save note with per-language default name constants, a save timestamp, script and
 * progress fields, and a trust ranking. InitData picks lname and fname by the language option and
 * resets progress to its starting year and month. ValueCopy copies every field after the base
 * copy, and SavePreprocess stamps the local time. Trust works on the note held by the game
 * singleton: it caps each trust value at 99 and rewrites trustUpper into a list of indices in rank
 * order.
 */
using UnityEngine;
//-----------------------------------------------------------------------------
namespace Qualalin.Game 
{
	//-----------------------------------------------------------------------
	// 
	// ノートデバイス
	// 
	//-----------------------------------------------------------------------
	[System.Serializable]
	public class PrjNote : NotePrm
	{
		/// <summary>
		/// Default pair used by the constructor, and by InitData for languages other than En and
		/// Tw.
		/// </summary>
		public const	string		LNAME			= "桜庭";
		public const	string		FNAME			= "鈴花";
			
		public const	string		LNAME_EN		= "Sakuraba";
		public const	string		FNAME_EN		= "Suzuka";

		public const	string		LNAME_TW		= "櫻庭";
		public const	string		FNAME_TW		= "鈴花";

		/// <summary>
		/// Filled with the local time by SavePreprocess; zero until the first save.
		/// </summary>
		public	int				saveYear;
		public	int				saveMonth;
		public	int				saveDay;
		public	int				saveHour;
		public	int				saveMinute;
		
		public	bool			isSelection;
		/// <summary>
		/// -1 until set; the global save data writes it before each save.
		/// </summary>
		public	int				scrptIndex;
		public	PrjAssign.idCHR	renka1;
		
		public	PrjAssign.Year	year;
		public	PrjAssign.Month	month;
		public	PrjAssign.idCHR	eventcid;
		public	PrjAssign.idCHR	talkcid;
		public	bool			chaptt_flg;//	0:プロローグ 1:チャプター

		//---------------------------------------------------------
		public PrjNote( int iTrustMax ) : base( iTrustMax )
		{
			// The constructor leaves year and month at NONE; InitData instead starts them at GEN1
			// and MUTU.
			lname		= LNAME;
			fname		= FNAME;
			
			saveYear	= 0;
			saveMonth	= 0;
			saveDay		= 0;
			saveHour	= 0;
			saveMinute	= 0;
			
			isSelection	= false;
			scrptIndex	= -1;
			renka1		= PrjAssign.idCHR.NON;
			
			year		= PrjAssign.Year.NONE;
			month		= PrjAssign.Month.NONE;
			eventcid	= PrjAssign.idCHR.NON;
			talkcid		= PrjAssign.idCHR.NON;
			chaptt_flg	= false;
		}
		//-----------------------------------------------------------
		public override void InitData()
		{
			base.InitData();
			// The name follows the current LanguageMode option: En and Tw get their own constants,
			// and every other mode gets the default pair.
			switch ( SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.LanguageMode )
			{
				case Language.Mode.En:
					lname		= LNAME_EN;
					fname		= FNAME_EN;
					break;
				
				case Language.Mode.Tw:
					lname		= LNAME_TW;
					fname		= FNAME_TW;
					break;
					
				default:
					lname		= LNAME;
					fname		= FNAME;
					break;
			}
			
			saveYear			= 0;
			saveMonth			= 0;
			saveDay				= 0;
			saveHour			= 0;
			saveMinute			= 0;
			
			isSelection			= false;
			scrptIndex			= -1;

			renka1				= PrjAssign.idCHR.NON;
			
			year				= PrjAssign.Year.GEN1;
			month				= PrjAssign.Month.MUTU;
			eventcid			= PrjAssign.idCHR.NON;
			talkcid				= PrjAssign.idCHR.NON;
			chaptt_flg			= false;
		}
		//-----------------------------------------------------------
		public void ValueCopy( PrjNote cSrcNote )
		{
			// Base fields first, then each field declared here.
			base.ValueCopy( cSrcNote );
			saveYear			= cSrcNote.saveYear;
			saveMonth			= cSrcNote.saveMonth;
			saveDay				= cSrcNote.saveDay;
			saveHour			= cSrcNote.saveHour;
			saveMinute			= cSrcNote.saveMinute;
			
			isSelection			= cSrcNote.isSelection;
			scrptIndex			= cSrcNote.scrptIndex;
			renka1				= cSrcNote.renka1;
			
			year				= cSrcNote.year;
			month				= cSrcNote.month;
			eventcid			= cSrcNote.eventcid;
			talkcid				= cSrcNote.talkcid;
			chaptt_flg			= cSrcNote.chaptt_flg;
		}
		//-----------------------------------------------------------
		public override void Trust()
		{
			// Works on the game singleton's gbal.note, not on this instance's fields; trustUpper
			// must be at least as long as trust.
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustSum = 0;
			for ( int i = 0; i < SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust.Length; i++ )
			{
				if ( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[i] >= 99 )
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[i] = 99;

				// Each index is packed into one sortable key. Index 0 gets -99901, so it always
				// sorts last. If bit i of version is clear, the key is trust*100 + 99 - i; if it
				// is set, the key is that value minus 11000, which stays negative because trust is
				// capped at 99. Example: trust 50 at index 3 gives 5096 when clear or -5904 when
				// set.
				if ( i == 0 )
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper[i] = -99901;
				else if ( ( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.version & ( 1 << i ) ) == 0 )
				{
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper[i] = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[i] * 100 + 99 - i;
					// trustSum adds the trust of every index except 0.
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustSum += SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[i];
				}
				else
				{
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper[i] = -( 11000 - SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[i] * 100 - ( 99 - i ) );
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustSum += SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[i];
				}
			}

			// Descending order puts clear-bit indices first, highest trust first with ties going
			// to the lower index; set-bit indices follow in the same order, and index 0 comes
			// last.
			System.Array.Sort( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper );
			System.Array.Reverse( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper );

			for ( int i = 0; i < SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust.Length; i++ )
			{
				// Recovers the index from the last two digits: 5096 gives 99 - 96 = 3; -5904 % 100
				// is -4 in C#, so -1 - (-4) = 3; -99901 gives 0.
				if ( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper[i] < 0 )
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper[i] = -1 - SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper[i] % 100;
				else
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper[i] = 99 - SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trustUpper[i] % 100;
			}
		}
		//-----------------------------------------------------------
		public override void SavePreprocess()
		{
			base.SavePreprocess();
			// Each field reads DateTime.Now separately, in local time.
			saveYear	= System.DateTime.Now.Year;
			saveMonth	= System.DateTime.Now.Month;
			saveDay		= System.DateTime.Now.Day;
			saveHour	= System.DateTime.Now.Hour;
			saveMinute	= System.DateTime.Now.Minute;
		}
		//-------------------------------------------------
		public override void LoadPostprocess( int iMax = 0, int iSize = 0 )
		{
			base.LoadPostprocess( iMax, iSize );
		}
		//------------------------------------------------------------
		public override void CheckLimit()
		{
			base.CheckLimit();
		}
	}
}
