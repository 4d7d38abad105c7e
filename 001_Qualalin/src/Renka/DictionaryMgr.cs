using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Qualalin.Game;
using Qualalin.Util;
using static Qualalin.Game.PrjAssign;
using Qualalin.Common;

namespace Qualalin.Renka
{
    public class DictionaryMgr : ManagerBase
    {
		public override IEnumerator CoStart()
		{
			return base.CoStart();
		}

		// "Awake is called when the script instance is being loaded."
		//   スクリプトインスタンスの変数などの初期化
		protected override void Awake()
		{
			base.Awake();
		}

		// "Start is called just before any of the Update methods is called the first time."
		//   継承の処理もここに
		protected override IEnumerator Start()
		{
			return base.Start();
		}

		// "Update is called every frame."
		//   1フレーム毎の場面の更新
		public override void Update()
		{
		}

		// "LanguageChange"
		//   言語変更、場面表示中の変更を考慮しなければならない
		public override void LanguageChange(bool bInitFlag=true)
		{
		}

		public override string LanguageGetWord(int iIndex)
		{
			return "";
		}

		/// <summary>
		/// Returns the Japanese word unchanged, so callers get the source text.
		/// </summary>
		public override string LanguageGetWord(string szJpWord)
		{
			return szJpWord;
		}
		protected override IEnumerator ModeIni()
		{
			return base.ModeIni();
		}

		/// <summary>
		/// Plays the stored BGM only when a name is set and defined in the BGM enum, then runs the
		/// dictionary screen.
		/// </summary>
		protected override IEnumerator ModeFin()
		{
			runmode = "fin";

			if(bgmName != "" && UsrDef.EnumIsDefine("BGM", bgmName))
			{
				SoundUtil.Bgm.Play(bgmName);
			}

			yield return ModeRun();
		}

		// " Mode Update Coroutine"
		//  原則同じ場面の中で繰り返し
		protected override IEnumerator ModeRun()
		{
			// Waits until the main menu dictionary finishes before moving on to the exit step.
			yield return SingletonMonoBehaviour<MainMenu>.Instance.CoDictionaryStart();

			yield return ModeFot();
		}

		protected override IEnumerator ModeFot()
		{
			return base.ModeFot();
		}
		// "Mode Exit"
		//   場面の後始末処理
		protected override void ModeExt()
		{
			base.ModeExt();
		}
	}
}
