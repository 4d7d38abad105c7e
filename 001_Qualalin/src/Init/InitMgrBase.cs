/*
 * Start-up manager: Start waits for CoStart, which begins a new game process and then waits one
 * frame. It then picks DownloadCheck when ciMgrCalled is set, or InitialCheck otherwise, and
 * transits to that mode. Awake, Update and the mode hooks do nothing.
 */
using System.Collections;
using UnityEngine;
using NaughtyAttributes;
using PrjCfg = Qualalin.PrjCfg;

namespace Qualalin.Init
{
	public class InitMgrBase : Game.ManagerBase
	{
		protected override void Awake()
		{
		}
		protected override IEnumerator Start()
		{
			// CoStart must finish before the next mode is chosen and transited to.
			yield return CoStart();
			nextMode = Game.QualalinGame.Instance.ciMgrCalled ? Game.Process.Mode.DownloadCheck : Game.Process.Mode.InitialCheck;
			Transit(nextMode);
		}
		public override IEnumerator CoStart()
		{
			Game.QualalinGame.Instance.NewGameProcess(false);
			yield return null;
		}

		// Update is called once per frame
		public override void Update()
		{
		}

		protected override IEnumerator ModeIni()
		{
			yield return null;
		}

		protected override IEnumerator ModeFin()
		{
			yield return null;
		}

		protected override IEnumerator ModeRun()
		{
			yield return null;
		}

		protected override IEnumerator ModeFot()
		{
			yield return null;
		}

		protected override void ModeExt()
		{
		}

	}
}
