/*
 * Gathers project-wide numeric limits and enum numberings with no behaviour, so the numbers
 * themselves are what other code depends on. Most enums here number their members implicitly from
 * one explicit start, so inserting or removing a member renumbers every member after it. Several
 * end with a MAX-style member equal to the number of entries before it. Chapter, Chaprun and idCHR
 * give two names one value, which C# allows but which bars using both names as case labels in one
 * switch. Month and Year put NONE at 255, outside their 0-based ranges.
 */
using UnityEngine;

namespace Qualalin.Game
{
public class PrjAssign
{
	#region 定数
	public const int	LIMIT_CCTER		= 10000;		//キャラ総数
	public const int	LIMIT_TRUST		=    99;		//トラスト最大数
	public const int	LIMIT_PLACE		=    21;		//ロケーション
	public const int	LIMIT_CONFLG	=    12;		//条件
	public const int	LIMIT_AMAIN		=    12;		//アクション
	public const int	LIMIT_OCC		=     4;		//占いの場所
	public const int	LIMIT_TALK		=    80;		//会話クイズ・会話bit
	#endregion

	#region 実績
	/// <summary>
	/// Twenty-one reserved slots numbered 0 to 20; MAX is 21, one past the last slot.
	/// </summary>
	public enum Achievement
	{
		SF_RESERVE_01,   //無
		SF_RESERVE_02,   //無
		SF_RESERVE_03,   //無
		SF_RESERVE_04,   //無
		SF_RESERVE_05,   //無
		SF_RESERVE_06,   //無
		SF_RESERVE_07,   //無
		SF_RESERVE_08,   //無
		SF_RESERVE_09,   //無
		SF_RESERVE_10,   //無
		SF_RESERVE_11,   //無
		SF_RESERVE_12,   //無
		SF_RESERVE_13,   //無
		SF_RESERVE_14,   //無
		SF_RESERVE_15,   //無
		SF_RESERVE_16,   //無
		SF_RESERVE_17,   //無
		SF_RESERVE_18,   //無
		SF_RESERVE_19,   //無
		SF_RESERVE_20,   //無
		SF_RESERVE_21,   //無
		MAX
	}
	#endregion

	#region イベント管理
	public enum Chapter
	{
		/// <summary>
		/// START is implicitly 0, the same value as CHAP_00.
		/// </summary>
		START	,
		CHAP_00	= 0,
		CHAP_01	= 1,
		CHAP_02	= 2,
		CHAP_03	= 3,
		CHAP_04	= 4,
		CHAP_05	= 5,
		CHAP_06	= 6,
		CHAP_07	= 7,
		CHAP_08	= 8,
		CHAP_09	= 9,
		CHAP_10	= 10,
		CHAP_11	= 11,
		CHAP_12	= 12,
		CHAP_13	= 13,
		CHAP_14	= 14,
		CHAP_15	= 15,
		CHAP_16	= 16,
		CHAP_17	= 17,
		CHAP_18	= 18,
		CHAP_19	= 19,
		CHAP_20	= 20,
		CHAP_21	= 21,
		/// <summary>
		/// CHAP_MAX is 22, the same value as CHAP_ED, so it names the last chapter rather than a
		/// count; a bound of &lt; CHAP_MAX leaves CHAP_ED out.
		/// </summary>
		CHAP_ED	= 22,
		CHAP_MAX	= 22,
	}
	public enum Chaprun
	{
		/// <summary>
		/// START and CHAP_START are both 0, and CHAP_NONE sits at -1, below every real step.
		/// </summary>
		START	= 0,

		//sysChapter
		CHAP_NONE		=  -1,

		CHAP_START		=  0,
		/// <summary>
		/// CHAP_00_00 is 1 and CHAP_00_01 is 2, taking values in sequence after CHAP_START.
		/// </summary>
		CHAP_00_00		,
		CHAP_00_01		,

		/// <summary>
		/// Chapters 01 to 20 each have eleven steps, 00 to 10, so step 00 of chapter n is 3 + 11 ×
		/// (n − 1) and step k adds k: CHAP_01_00 = 3, CHAP_02_00 = 14, CHAP_20_00 = 212.
		/// </summary>
		CHAP_01_00		,
		CHAP_01_01		,
		CHAP_01_02		,
		CHAP_01_03		,
		CHAP_01_04		,
		CHAP_01_05		,
		CHAP_01_06		,
		CHAP_01_07		,
		CHAP_01_08		,
		CHAP_01_09		,
		CHAP_01_10		,

		CHAP_02_00		,
		CHAP_02_01		,
		CHAP_02_02		,
		CHAP_02_03		,
		CHAP_02_04		,
		CHAP_02_05		,
		CHAP_02_06		,
		CHAP_02_07		,
		CHAP_02_08		,
		CHAP_02_09		,
		CHAP_02_10		,

		CHAP_03_00		,
		CHAP_03_01		,
		CHAP_03_02		,
		CHAP_03_03		,
		CHAP_03_04		,
		CHAP_03_05		,
		CHAP_03_06		,
		CHAP_03_07		,
		CHAP_03_08		,
		CHAP_03_09		,
		CHAP_03_10		,

		CHAP_04_00		,
		CHAP_04_01		,
		CHAP_04_02		,
		CHAP_04_03		,
		CHAP_04_04		,
		CHAP_04_05		,
		CHAP_04_06		,
		CHAP_04_07		,
		CHAP_04_08		,
		CHAP_04_09		,
		CHAP_04_10		,

		CHAP_05_00		,
		CHAP_05_01		,
		CHAP_05_02		,
		CHAP_05_03		,
		CHAP_05_04		,
		CHAP_05_05		,
		CHAP_05_06		,
		CHAP_05_07		,
		CHAP_05_08		,
		CHAP_05_09		,
		CHAP_05_10		,

		CHAP_06_00		,
		CHAP_06_01		,
		CHAP_06_02		,
		CHAP_06_03		,
		CHAP_06_04		,
		CHAP_06_05		,
		CHAP_06_06		,
		CHAP_06_07		,
		CHAP_06_08		,
		CHAP_06_09		,
		CHAP_06_10		,

		CHAP_07_00		,
		CHAP_07_01		,
		CHAP_07_02		,
		CHAP_07_03		,
		CHAP_07_04		,
		CHAP_07_05		,
		CHAP_07_06		,
		CHAP_07_07		,
		CHAP_07_08		,
		CHAP_07_09		,
		CHAP_07_10		,

		CHAP_08_00		,
		CHAP_08_01		,
		CHAP_08_02		,
		CHAP_08_03		,
		CHAP_08_04		,
		CHAP_08_05		,
		CHAP_08_06		,
		CHAP_08_07		,
		CHAP_08_08		,
		CHAP_08_09		,
		CHAP_08_10		,

		CHAP_09_00		,
		CHAP_09_01		,
		CHAP_09_02		,
		CHAP_09_03		,
		CHAP_09_04		,
		CHAP_09_05		,
		CHAP_09_06		,
		CHAP_09_07		,
		CHAP_09_08		,
		CHAP_09_09		,
		CHAP_09_10		,

		CHAP_10_00		,
		CHAP_10_01		,
		CHAP_10_02		,
		CHAP_10_03		,
		CHAP_10_04		,
		CHAP_10_05		,
		CHAP_10_06		,
		CHAP_10_07		,
		CHAP_10_08		,
		CHAP_10_09		,
		CHAP_10_10		,

		CHAP_11_00		,
		CHAP_11_01		,
		CHAP_11_02		,
		CHAP_11_03		,
		CHAP_11_04		,
		CHAP_11_05		,
		CHAP_11_06		,
		CHAP_11_07		,
		CHAP_11_08		,
		CHAP_11_09		,
		CHAP_11_10		,

		CHAP_12_00		,
		CHAP_12_01		,
		CHAP_12_02		,
		CHAP_12_03		,
		CHAP_12_04		,
		CHAP_12_05		,
		CHAP_12_06		,
		CHAP_12_07		,
		CHAP_12_08		,
		CHAP_12_09		,
		CHAP_12_10		,

		CHAP_13_00		,
		CHAP_13_01		,
		CHAP_13_02		,
		CHAP_13_03		,
		CHAP_13_04		,
		CHAP_13_05		,
		CHAP_13_06		,
		CHAP_13_07		,
		CHAP_13_08		,
		CHAP_13_09		,
		CHAP_13_10		,

		CHAP_14_00		,
		CHAP_14_01		,
		CHAP_14_02		,
		CHAP_14_03		,
		CHAP_14_04		,
		CHAP_14_05		,
		CHAP_14_06		,
		CHAP_14_07		,
		CHAP_14_08		,
		CHAP_14_09		,
		CHAP_14_10		,

		CHAP_15_00		,
		CHAP_15_01		,
		CHAP_15_02		,
		CHAP_15_03		,
		CHAP_15_04		,
		CHAP_15_05		,
		CHAP_15_06		,
		CHAP_15_07		,
		CHAP_15_08		,
		CHAP_15_09		,
		CHAP_15_10		,

		CHAP_16_00		,
		CHAP_16_01		,
		CHAP_16_02		,
		CHAP_16_03		,
		CHAP_16_04		,
		CHAP_16_05		,
		CHAP_16_06		,
		CHAP_16_07		,
		CHAP_16_08		,
		CHAP_16_09		,
		CHAP_16_10		,

		CHAP_17_00		,
		CHAP_17_01		,
		CHAP_17_02		,
		CHAP_17_03		,
		CHAP_17_04		,
		CHAP_17_05		,
		CHAP_17_06		,
		CHAP_17_07		,
		CHAP_17_08		,
		CHAP_17_09		,
		CHAP_17_10		,

		CHAP_18_00		,
		CHAP_18_01		,
		CHAP_18_02		,
		CHAP_18_03		,
		CHAP_18_04		,
		CHAP_18_05		,
		CHAP_18_06		,
		CHAP_18_07		,
		CHAP_18_08		,
		CHAP_18_09		,
		CHAP_18_10		,

		CHAP_19_00		,
		CHAP_19_01		,
		CHAP_19_02		,
		CHAP_19_03		,
		CHAP_19_04		,
		CHAP_19_05		,
		CHAP_19_06		,
		CHAP_19_07		,
		CHAP_19_08		,
		CHAP_19_09		,
		CHAP_19_10		,

		CHAP_20_00		,
		CHAP_20_01		,
		CHAP_20_02		,
		CHAP_20_03		,
		CHAP_20_04		,
		CHAP_20_05		,
		CHAP_20_06		,
		CHAP_20_07		,
		CHAP_20_08		,
		CHAP_20_09		,
		CHAP_20_10		,

		/// <summary>
		/// Chapter 21 has only ten steps, 00 to 09, valued 223 to 232.
		/// </summary>
		CHAP_21_00		,
		CHAP_21_01		,
		CHAP_21_02		,
		CHAP_21_03		,
		CHAP_21_04		,
		CHAP_21_05		,
		CHAP_21_06		,
		CHAP_21_07		,
		CHAP_21_08		,
		CHAP_21_09		,

		//sysPhase
		CHAP_THEMA4		,
		/// <summary>
		/// CHAP_ROLL is 234, right after CHAP_THEMA4 at 233.
		/// </summary>
		CHAP_ROLL		,
		CHAP_EPILOG		,
		CHAP_EXIT		,
		/// <summary>
		/// MAX is 237, one past CHAP_EXIT at 236.
		/// </summary>
		MAX
	}
	/// <summary>
	/// OK is 0, so default(Exist) and a zeroed field read as OK.
	/// </summary>
	public enum Exist
	{
		OK	= 0,
		NG	,
	}
	public enum Month
	{
		/// <summary>
		/// NONE is declared first but MUTU restarts numbering at 0; 255 lies outside 0..MAX and
		/// still fits in a byte.
		/// </summary>
		NONE		= 255,	// ない場合

		MUTU		= 0,	// 「睦月」
		KISA,				// 「如月」
		YAYO,				// 「弥生」
		UDUK,				// 「卯月」
		SATU,				// 「皐月」
		MINA,				// 「水無月」
		FUMI,				// 「文月」
		HADU,				// 「葉月」
		NAGA,				// 「長月」
		KAMI,				// 「神無月」
		SIMO,				// 「霜月」
		SIWA,				// 「師走」
		/// <summary>
		/// Numbering runs on past SIWA (11) without a break: JUDU is 12 and GA10 is 17.
		/// </summary>
		JUDU,
		JSAT,
		GA02,
		GA05,
		GA08,
		GA10,

		/// <summary>
		/// MAX is 18, the count of entries from MUTU to GA10.
		/// </summary>
		MAX
	};
	public enum Year
	{
		/// <summary>
		/// Same NONE = 255 convention as Month.
		/// </summary>
		NONE		= 255,	// ない場合

		BUN3		= 0,
		BUN4,
		GEN1,
		GEN2,
		KEI1,
		KEI2,
		KEI3,
		KEI4,
		MEI1,
		MEI2,
		MEI3,
		/// <summary>
		/// The digits in these names are not the values: MEI6 is 11 and MEI10 is 12, consecutive
		/// after MEI3 at 10.
		/// </summary>
		MEI6,
		MEI10,

		/// <summary>
		/// MAX is 13, the count of entries from BUN3 to MEI10.
		/// </summary>
		MAX
	};
#endregion

	#region 人物
	/// <summary>
	/// Values rise in the order of the steps their comments describe, from NON = 0 to EXE = 3, so
	/// ordered comparisons follow that sequence.
	/// </summary>
	public enum TalkSts
	{
		NON = 0,						//何も聞いてない人
		SEL	= 1,						//会話クイズ開始した時。人物が目線移動中を含む。
		CBK = 2,						//会話クイズ答えた時
		EXE	= 3,						//会話確定、会話bit更新直前
	};
	public enum idCHR
	{
		//キャラ番号範囲設定
		NON		 = -1,
		/// <summary>
		/// BEG refers to S00 declared below; C# resolves this forward reference, so BEG is 0.
		/// </summary>
		BEG		 =  S00,

		S00		=  0,

		/// <summary>
		/// KON through HAT take the values 1 to 18.
		/// </summary>
		KON		,
		HIJ		,
		OKI		,
		KEI		,
		NAG		,
		SAI		,
		HAR		,
		TOD		,
		YAM		,
		RYO		,
		SER		,
		INO		,
		SHI		,
		TAK		,
		OIS		,
		ITO		,
		TAI		,
		HAT		,

		/// <summary>
		/// S01 to S37 continue from 19 to 55 without gaps, so their digits are not their values:
		/// S01 is 19, S10 is 28, S37 is 55.
		/// </summary>
		S01		,
		S02		,
		S03		,
		S04		,
		S05		,
		S06		,
		S07		,
		S08		,
		S09		,

		S10		,
		S11		,

		S12		,
		S13		,
		S14		,
		S15		,
		S16		,
		S17		,
		S18		,
		S19		,

		S20		,
		S21		,

		S22		,
		S23		,
		S24		,
		S25		,
		S26		,
		S27		,
		S28		,
		S29		,

		S30		,
		S31		,
		S32		,
		S33		,
		S34		,
		S35		,
		S36		,

		S37		,

		/// <summary>
		/// ELSE is 56, the last implicitly numbered member.
		/// </summary>
		ELSE	,

		/// <summary>
		/// MAX and AMAX are set explicitly to 11 and 12, which are also the values of SER and INO;
		/// Enum.ToString on such a value may return either name.
		/// </summary>
		MAX		= 11,
		AMAX	= 12,
		/// <summary>
		/// IDMAX is 57, one past ELSE and so the count of members from S00 to ELSE; VMAX equals it,
		/// and IDAMAX and VAMAX are both 60.
		/// </summary>
		IDMAX	= 57,
		IDAMAX	= 60,
		VMAX	= 57,
		VAMAX	= 60,
		/// <summary>
		/// TMAX is 18, the number of entries from KON to HAT and equal to HAT itself; TAMAX is 20.
		/// </summary>
		TMAX	= 18,
		TAMAX	= 20,
	}
#endregion

}
}
