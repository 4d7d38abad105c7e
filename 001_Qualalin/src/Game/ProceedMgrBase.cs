/*
 * Base for progression managers. It empties ManagerBase's per-frame input routing and supplies
 * overridable coroutine hooks for chapter, prologue, ending and epilogue, which here only read
 * note state and yield. CoSystemSave sets a system flag, prepares the game data and writes the
 * system save.
 */
using System.Collections;

namespace Qualalin.Game
{ 
	public class ProceedMgrBase : ManagerBase
	{
		/// <summary>
		/// Empty override, so this manager never changes the input name each frame.
		/// </summary>
		public override void Update()
		{
		}

		// 章に入る
		protected virtual IEnumerator CoChapter()
		{
			PrjAssign.Chapter eChap = QualalinGame.Instance.gbal.note.chapter;
			yield return null;
			yield return null;
		}


		//------

		// 章ランの実行前処理
		protected virtual IEnumerator CoChaprun(PrjAssign.Chapter eChapter, bool bSave)
		{
			int iChaprun = (int)QualalinGame.Instance.gbal.note.chaprun;
			yield return null;
		}

		// プロローグの開始
		protected virtual IEnumerator CoPrologue(bool bSave)
		{
			int iChaprun = (int)QualalinGame.Instance.gbal.note.chaprun;
			yield return null;
		}

		// エンディング後処理
		protected virtual IEnumerator CoEnding()
		{
			yield return null;
		}

		// エピローグ後処理
		protected virtual IEnumerator CoEpilogue()
		{
			yield return null;
		}


		//-----
		// 共通の後処理

		protected virtual IEnumerator CoSystemSave()
		{
			UsrDef.EnumTryParse("SF", "SF_1CLEAR", out int eFlag);
			QualalinGame.Instance.penv.sysflag.Set(eFlag);

			QualalinGame.Instance.SavePreprocess();
			yield return QualalinGame.Instance.saveMain.CoSaveSystemData();
		}
    }
}
