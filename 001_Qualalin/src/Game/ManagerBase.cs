/*
 * Runs a scene's lifecycle as a chain of coroutines. Start launches CoStart when transitFlag is
 * set. CoStart blocks input, fades to black, waits for the game singleton, sets controller names,
 * canvas cameras and language, then runs ModeIni, ModeFin, ModeRun, ModeFot and ModeExt, each
 * recording its name in runmode. ModeFin starts the BGM, fades in and re-enables input; ModeRun
 * waits for the R button; ModeFot fades out and stops the BGM; ModeExt transits to nextMode. While
 * started, Update routes controller input to joyconName unless the exit dialog is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using Qualalin.Util;

namespace Qualalin.Game
{
	//--------------------------------------------------------------
	/// <summary>
	/// マネージャー
	/// </summary>
	public class ManagerBase : MonoBehaviour
    {
		//-----------------
		// 共通部品
		[SerializeField, Header("Common")]
		protected Camera					mainCamera;
		[SerializeField, ReadOnly]
		protected bool						started;
		[SerializeField] protected List<Canvas>				cameraCanvasList;

		/// <summary>
		/// Keeps CoStart from running twice; it is set on entry and cleared in ModeIni.
		/// </summary>
		[SerializeField] private bool		startFlag;

		[SerializeField] protected ButtonHelp		buttonHelp;

		//-----------------
		// 言語設定部品
		[SerializeField, Header("Language")]
		protected Language					language;

		//-----------------
		// ランモード
		[SerializeField, ReadOnly]
		protected string					runmode = "";
		[SerializeField]
		protected string					joyconName = "";
		[SerializeField]
		protected string					bgmName = "";
		[SerializeField]
		protected Process.Mode				nextMode = Process.Mode.Max;
		/// <summary>
		/// ランモードの最後で、各シーンからProcess.Transit()を呼ぶ必要がある？
		/// </summary>
		[SerializeField]
		private bool						transitFlag = true;
		public bool TransitFlag { get { return transitFlag; } set { transitFlag = value; } }



		public ButtonHelp ButtonHelp { get { return buttonHelp; } }



		//------------------------------
        //
        // 言語
        //
        //------------------------------

        /// <summary>
        /// A function to change the ui text displayed on the screen
        /// </summary>
		public virtual void LanguageChange(bool bInitFlag=true)
		{
			// The null-conditional call makes this a no-op when no Language component is assigned.
			language?.Change();
		}

		/// <summary>
		/// A function to get the ui text displayed on the screen
		/// </summary>
		/// <param name="szJpWord">Japanese characters</param>
		/// <returns></returns>
		public virtual string LanguageGetWord(string szJpWord)
		{
			// Unity's bool conversion also treats a destroyed component as absent, so the key text
			// is returned as-is.
			if (!language) return szJpWord;
			return language.GetWord(szJpWord);
		}

		public virtual string LanguageGetWord(int iIndex)
		{
			if (!language) return "";
			return language.GetWord(iIndex);
		}




		//------------------------------
        //
        // セットアップ関連
        //
        //------------------------------


        protected virtual void Awake()
        {
			// Requires a GameObject named "Main Camera" in the loaded scene; Find returns null
			// otherwise and this line throws.
			mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            startFlag = false;
        }

        protected virtual IEnumerator Start()
        {
            // Returning null runs no coroutine, so with transitFlag false the sequence starts only
            // when CoStart is called elsewhere.
            return transitFlag ? CoStart() : null;
        }

        public virtual IEnumerator CoStart()
        {
            if (startFlag) yield break;
            startFlag = true;
			
			Lib.Joycon.enabled = false;
			SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(false);
			yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOn();
			while (!SingletonMonoBehaviour<QualalinGame>.Instance.Started) yield return null;
			
            // While the exit confirmation is open, the name goes to oldJoyconValidName on the game
            // singleton instead of being set as the active valid name.
            if (SingletonMonoBehaviour<ExitConfirmManager>.Instance.opened)
            {
                SingletonMonoBehaviour<QualalinGame>.Instance.oldJoyconValidName = joyconName;
            }
            else
            {
                Lib.Joycon.ValidName = this.joyconName;
            }
			runmode = "";

			SetCanvasCamera(cameraCanvasList);
			started = true;
			LanguageChange();

			yield return ModeIni();
		}

		public virtual void Update()
		{
			if(started)
			{
				if(!SingletonMonoBehaviour<ExitConfirmManager>.Instance.opened)
				{
					// The input name is blanked while Process reports a transit.
					Lib.Joycon.InputName = SingletonMonoBehaviour<Process>.Instance.isTransit ? "" : joyconName;
				}
			}
		}

		public void Transit(Process.Mode eMode)
		{
			SingletonMonoBehaviour<Process>.Instance.Transit(eMode);
		}

		public void SetCanvasCamera(Canvas cCanvas)
		{
			cCanvas.worldCamera = mainCamera;
		}

		public void SetCanvasCamera(List<Canvas> cCanvasList)
		{
			int iLen = cCanvasList.Count;
			for (int i = 0; i < iLen; ++i)
			{
				cCanvasList[i].worldCamera = mainCamera;
			}
		}



		//------------------------------
        //
        // mode関数 ini→fin→run→fot→ext
        //
        //------------------------------

		protected virtual IEnumerator ModeIni()
		{
			startFlag = false;
			
			runmode = "ini";
			yield return ModeFin();

		}

		protected virtual IEnumerator ModeFin()
		{
			runmode = "fin";

			// 各シーンの最初にBgmの演奏を開始する。
			if (bgmName != "" && UsrDef.EnumIsDefine("BGM", bgmName))
			{
				SoundUtil.Bgm.Play(bgmName);
			}

			yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackIn(0.5f);
			Lib.Joycon.enabled = true;
			SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(true);
			yield return ModeRun();
		}

		protected virtual IEnumerator ModeRun()
		{
			runmode = "run";
			bool bNextFlag = false;
			while(!bNextFlag)
			{
				// Default run step: loops one frame at a time until controller 0's R button
				// triggers; subclasses override it to supply other exit conditions.
				if (Lib.Joycon.Button.GetTrigger(0, (uint)Lib.JoconHandle.ButtonBitNo.R))
				{
					bNextFlag = true;
				}
				yield return null;
			}

			yield return ModeFot();
		}

		protected virtual IEnumerator ModeFot()
		{
			runmode = "fot";

			yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(0.5f);

			// Stop is gated only on a non-empty name, without the enum check that Play used.
			if (bgmName != "")
			{
				SoundUtil.Bgm.Stop(false);
			}

			ModeExt();
		}

		protected virtual void ModeExt()
		{
			runmode = "ext";

			// When transitFlag is false no transit happens here; the flag is then reset to true
			// for the next run.
			if(transitFlag) SingletonMonoBehaviour<Process>.Instance.Transit(nextMode);

			transitFlag = true;
		}
	}
}
