/*
 * System save data that adds one BitFlag block, sized by the two constants below, and registers it
 * through AddSaveData in the constructor.
 */
using UnityEngine;
//-----------------------------------------------------------------------------
namespace Qualalin.Game 
{
	#region [CLASS]PrjSystemSaveData.
	//-------------------------------------------
	//-------------------------------------------
	[System.Serializable]
	public class PrjSystemSaveData : SystemSaveData
	{
		public const int	PENV_MINIDRAMA_MAX				= 3;
		public const int	PENV_MINIDRAMA_BUFSIZE			= 16;
		public	BitFlag		minidrama;
		
		public PrjSystemSaveData()
		{
			// テーブル登録
			minidrama	= new BitFlag( PENV_MINIDRAMA_MAX, PENV_MINIDRAMA_BUFSIZE );
			AddSaveData( minidrama );
		}
	}
	#endregion
}
