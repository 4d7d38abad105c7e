/*
 * Holds the project's global save state: a fixed table of per-character status entries (talk
 * state, talk count, existence), a list of character ids, a flag and a talk-info record, wrapped
 * in a save-data class alongside two other global blocks. The character-keyed accessors turn an id
 * into a table index through the game singleton's appGameData.statusCid, so that mapping must
 * yield an index below 18 for every id passed in. The save wrapper passes its init, save, load and
 * limit hooks on to each block. Before saving it also fills note.scrptIndex from the current
 * script name, unless the load mode is Talk or OmkEve.
 */
using System.Collections.Generic;

namespace Qualalin.Game
{
	/*-------------------------------------------------------------------------
	 * 
	 * ProjectGlobalParams
	 * 
	 *-----------------------------------------------------------------------*/
	[System.Serializable]
	public class PrjGlobalParam : GlobalSaveBase
	{
		//----------------------------------------------------
		// Status
		//----------------------------------------------------
		private const int	STATUS_DATA_MAX	= 18;
		/// <summary>
		/// Fixed-length table of STATUS_DATA_MAX entries built in the constructor; entries are
		/// cleared in place and never replaced, so indices from statusCid stay valid.
		/// </summary>
		public List<Status>	status;
		/// <summary>
		/// One character's status; the constructor and Clear set identical defaults (NON, 0, OK),
		/// so a cleared entry equals a fresh one.
		/// </summary>
		[System.Serializable]
		public class Status
		{
			public PrjAssign.TalkSts	talksts;
			/// <summary>
			/// Incremented by one per SetStatusTalkCnt call and held within 0 to 80 only when
			/// CheckLimit runs.
			/// </summary>
			public int					talkcnt;
			public PrjAssign.Exist		exist;

			public Status()
			{
				talksts	= PrjAssign.TalkSts.NON;
				talkcnt	= 0;
				exist	= PrjAssign.Exist.OK;
			}

			public void Clear()
			{
				talksts	= PrjAssign.TalkSts.NON;
				talkcnt	= 0;
				exist	= PrjAssign.Exist.OK;
			}
		}
		//----------------------------------------------------
		//----------------------------------------------------
		private const int		MAIN_CID_MAX			= 22;
		/// <summary>
		/// Sized to MAIN_CID_MAX entries, each starting as idCHR.NON.
		/// </summary>
		public List<PrjAssign.idCHR>	maincid;
		public bool				katori_flag;
		public AppGameDataTalkTbl.Info	talkinfo;
		//----------------------------------------------------
		public PrjGlobalParam()
		{
			// Capacity and entry count both equal STATUS_DATA_MAX, so indices 0 to 17 are present
			// after construction.
			status = new List<Status>( STATUS_DATA_MAX );
			for ( int tbi = 0; tbi < STATUS_DATA_MAX; ++tbi )
				status.Add( new Status() );
			
			maincid = new List<PrjAssign.idCHR>( MAIN_CID_MAX );
			for ( int tbi = 0; tbi < MAIN_CID_MAX; ++tbi )
				maincid.Add( PrjAssign.idCHR.NON );
			
			katori_flag		= false;
			talkinfo		= new AppGameDataTalkTbl.Info();
		}
		//-------------------------------------------------
		public override void InitData()
		{
			// Resets by overwriting existing entries, so it relies on status holding at least
			// STATUS_DATA_MAX items and maincid at least MAIN_CID_MAX, as the constructor leaves
			// them.
			for ( int i = 0; i < STATUS_DATA_MAX; ++i )
				status[i].Clear();
			
			for ( int ma = 0; ma < MAIN_CID_MAX; ++ma )
				maincid[ma]		= PrjAssign.idCHR.NON;
			
			katori_flag			= false;
			talkinfo.Clear();
		}
		//-------------------------------------------------
		public override void SavePreprocess()
		{
		}
		//-------------------------------------------------
		public override void LoadPostprocess( int iMax = 0, int iSize = 0 )
		{
		}
		//-----------------------------------------------------
		//-----------------------------------------------------
		public int GetStatusIdx( PrjAssign.idCHR eidCHR )
		{
			// Index lookup goes to the shared statusCid table; every per-character accessor below
			// uses the same lookup before indexing status.
			int		idx		= SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.statusCid.GetIdx( eidCHR );
			return( idx );
		}
		//-----------------------------------------------------
		public PrjAssign.idCHR GetStatusCid( int iTblIdx )
		{
			PrjAssign.idCHR	eidCHR	= SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.statusCid.GetId( iTblIdx );
			return( eidCHR );
		}
		//-----------------------------------------------------
		public void ClsStatusTalkSts( bool bAllClear )
		{
			// With bAllClear every entry returns to NON; otherwise only entries in SEL are reset,
			// so other talk states are kept. Both loops write through the game singleton's
			// gbal.param.
			if ( bAllClear )
			{
				for( int i = 0; i < STATUS_DATA_MAX; ++i )
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.status[i].talksts	= PrjAssign.TalkSts.NON;
			}
			else
			{
				for( int i = 0; i < STATUS_DATA_MAX; ++i )
				{
					if ( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.status[i].talksts == PrjAssign.TalkSts.SEL )
						SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.status[i].talksts	= PrjAssign.TalkSts.NON;
				}
			}
		}
		//-----------------------------------------------------
		public PrjAssign.TalkSts GetStatusTalkSts( PrjAssign.idCHR eidCHR )
		{
			int		idx		= SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.statusCid.GetIdx( eidCHR );
			return( status[idx].talksts );
		}
		
		//-----------------------------------------------------
		public void SetStatusTalkSts( PrjAssign.idCHR eidCHR, PrjAssign.TalkSts eTalkSts )
		{
			int		idx		= SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.statusCid.GetIdx( eidCHR );
			status[idx].talksts	= eTalkSts;
		}
		
		//-----------------------------------------------------
		public int GetStatusTalkCnt( PrjAssign.idCHR eidCHR )
		{
			int		idx		= SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.statusCid.GetIdx( eidCHR );
			return( status[idx].talkcnt );
		}
		//-----------------------------------------------------
		public void SetStatusTalkCnt( PrjAssign.idCHR eidCHR )
		{
			int		idx		= SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.statusCid.GetIdx( eidCHR );
			// Adds one with no upper check; for example a count of 80 becomes 81 here and goes
			// back to 80 at the next CheckLimit.
			++status[idx].talkcnt;
		}
		//-----------------------------------------------------
		public PrjAssign.Exist GetStatusExist( PrjAssign.idCHR eidCHR )
		{
			int		idx		= SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.statusCid.GetIdx( eidCHR );
			return( status[idx].exist );
		}
		//-----------------------------------------------
		public void SetStatusExist( PrjAssign.idCHR eidCHR, PrjAssign.Exist eExist )
		{
			int		idx		= SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.statusCid.GetIdx( eidCHR );
			status[idx].exist	= eExist;
		}
		//-----------------------------------------------------
		public void KatoriCheck()
		{
		}
		//-----------------------------------------------------
		public bool ChkCaptureTarget( PrjAssign.idCHR eidCHR )
		{
			// Any id at or past idCHR.MAX is rejected; every lower value is accepted.
			if ( eidCHR >= PrjAssign.idCHR.MAX )
				return( false );
			
			return( true );
		}
		//-------------------------------------------------
		public bool SetTalkInfo()
		{
			// talkinfo is passed by ref so the talk table's Check can fill it in place; its bool
			// result is returned unchanged.
			bool	rst		= SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.talkTbl.Check( ref talkinfo );
			return( rst );
		}
		//------------------------------------------------------------
		public void CheckLimit()
		{
			// Clamps each talk count into 0 to 80: -3 becomes 0, 95 becomes 80, 42 stays 42.
			for ( int i = 0; i < STATUS_DATA_MAX; ++i )
			{
				if ( status[i].talkcnt < 0 )
					status[i].talkcnt	= 0;
				
				if ( status[i].talkcnt > 80 )
					status[i].talkcnt	= 80;
			}
		}
	}

	//-----------------------------------------------------------------------
	// SaveData
	//-----------------------------------------------------------------------
	[System.Serializable]
	public class PrjGlobalSaveData : GlobalSaveData
	{
		public LucyGlobal			lucy;
		public Qualalin.Adv2.Adv2Global	adv2;

		public PrjGlobalParam		param;
		//-------------------------------------------------
		public PrjGlobalSaveData()
		{
			// Creates each sub-block so InitData and the process hooks below can call into them
			// directly.
			lucy		= new LucyGlobal();
			adv2		= new Qualalin.Adv2.Adv2Global();
			param		= new PrjGlobalParam();
		}
		//-------------------------------------------------
		public override void InitData()
		{
			// Base state first, then each block in a fixed order.
			base.InitData();
			lucy.InitData();
			adv2.InitData();
			param.InitData();
		}
		//-------------------------------------------------
		public override void SavePreprocess()
		{
			base.SavePreprocess();

			// Talk and OmkEve loads store -1, the same value the note starts with; other modes
			// take the index from adv2's current script name, parsed by UsrDef.EnumTryParse with
			// the prefix SC.
			if ( note.loadmode == Process.Mode.Talk || note.loadmode == Process.Mode.OmkEve )
			{
				note.scrptIndex		= -1;
			}
			else
			{
				UsrDef.EnumTryParse( "SC", adv2.scriptInf.scriptName, out note.scrptIndex );
			}
			param.SavePreprocess();
		}
		//-------------------------------------------------
		public override void LoadPostprocess( int iMax = 0, int iSize = 0 )
		{
			// Each block's LoadPostprocess is called with default arguments, so the iMax and iSize
			// given here are not passed on.
			base.LoadPostprocess();
			lucy.LoadPostprocess();
			adv2.LoadPostprocess();
			param.LoadPostprocess();
		}
		//------------------------------------------------------------
		public override void CheckLimit()
		{
			// param.CheckLimit applies the talk-count clamp after the base limits.
			base.CheckLimit();
			param.CheckLimit();
		}
	}
}
