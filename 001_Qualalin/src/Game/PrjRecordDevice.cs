/*
 * Per-user record data: the last mode, an auto-save switch, name strings, and two sub-record
 * blocks that InitData and ReturnPostProcess pass on to.
 */
using UnityEngine;
namespace Qualalin.Game
{
	//-----------------------------------------------------------------------
	// ユーザ毎に異なるデータを保存するディレクトリ
	//-----------------------------------------------------------------------
	#region [CLASS]PrjRecordDevice.
	[System.Serializable]
	public class PrjRecordDevice : RecordDeviceBase
	{
		public Process.Mode		lastMode;
		
		[SerializeField] bool	autoSaveEnable = true;
		public	bool AutoSaveEnable{
			get { return autoSaveEnable; }
			set { autoSaveEnable = value; }
		}

		public string fname = "";
		public string lname = "";

		public Qualalin.Omake.OmakeRecordDevice omk;
		public Qualalin.Test.TestRecordDevice tst;

		public PrjRecordDevice()
		{
			autoSaveEnable			= true;
			fname					= "";
			lname					= "";
			omk						= new Qualalin.Omake.OmakeRecordDevice();

			tst						= new Qualalin.Test.TestRecordDevice();
		}
		
		public override void InitData()
		{
			// Resets only the auto-save switch and the sub-blocks; lastMode, fname and lname keep
			// their values.
			autoSaveEnable			= true;
			omk.InitData();

			tst.InitData();
		}
		//-------------------------------------------------
		public override void ReturnPostProcess()
		{
			// Only omk receives the return hook; tst does not.
			omk.ReturnPostProcess();
		}
	}
	#endregion
}
