/*
 * Plays CRI Mana .usm movies from StreamingAssets on a given or default screen object and reports
 * the end through a callback. Play resolves the path, finds a CriManaMovieController or its UI
 * variant on the screen, applies additive mode and volume, and starts playback. Update then
 * follows the player status: it lets a Joycon button or a left click cancel, turns end or error
 * into a stop, and on Stop hides the screen and invokes the callback.
 */
using System;
using System.IO;
using CriMana;
using UnityEngine;
using Qualalin.Lib;

namespace Qualalin.Lib
{
	public class Mwsfd : MonoBehaviour
	{
		[SerializeField] private GameObject defaultScreenObj;	// デフォルト再生用

		[SerializeField] private GameObject screenObj;
		[SerializeField] private CriManaMovieMaterial controller;

		/// <summary>
		/// Mask tested with Joycon.Button.GetTrigger during playback; 0 turns off cancelling,
		/// including the mouse click.
		/// </summary>
		private uint cancelBtn;
		private Action playEndCallback;

		/// <summary>
		/// Gates Update; it is set only after SetFile succeeds and cleared when the Stop status is
		/// handled.
		/// </summary>
		private bool isPlaying;
		private CriMana.Player.Status status;

		/// <summary>
		/// playVolume is baseVolume × the requested level and reaches the player only inside Play,
		/// so changes made during a movie wait for the next Play.
		/// </summary>
		private float baseVolume = 1f;
		private float playVolume = 1f;

		private void Awake()
		{}

		private void Update()
		{
			if(controller == null) { return; }
			if(false == ValidCheck()) { return; }

			CriMana.Player.Status crstt = controller.player.status;
			switch(crstt)
			{
				// After the screen is hidden and controller cleared, later Updates return at the
				// null check, so the callback runs once for this movie; Stop() and a cancel both
				// end up here.
				case CriMana.Player.Status.Stop:
					isPlaying = false;
					screenObj.SetActive(false);
					screenObj = null;
					controller = null;

					if(playEndCallback != null)
					{
						playEndCallback();
					}
					break;

				case CriMana.Player.Status.Playing:
					if(cancelBtn > 0 && ( Joycon.Button.GetTrigger(0, cancelBtn) || Joycon.Mouse.IsLeftClick())) { controller.Stop(); break; }
					break;

				// End and error are turned into Stop, which a later Update handles.
				case CriMana.Player.Status.PlayEnd:
				case CriMana.Player.Status.Error:
					controller.Stop();
					break;
				default: break;
			}
		}

		// 基礎ボリューム設定(0(0%) ~ 1(100%))
		public void SetBaseVolume(float fVolume)
		{
			// Only the upper bound is clamped here.
			if(fVolume > 1f) { fVolume = 1f; }
			baseVolume = fVolume;
		}

		// 再生ボリューム設定(0(0%) ~ 1(100%))

		public void SetVolume(float fValue)
		{
			playVolume = baseVolume * fValue;
		}
		public void SetVolume(int iValue)
		{
			// Percent form: 80 → 0.8 × baseVolume.
			SetVolume(iValue * 0.01f);
		}

		// 状態確認
		private bool ValidCheck()
		{
			if(false == isPlaying) { return false; }
			return true;
		}

		/// <summary>
		/// The path becomes PC/&lt;name&gt;.usm under StreamingAssets: "op" → "PC/op.usm", and
		/// "op.usm" also gives "PC/op.usm".
		/// </summary>
		public void Play(string szFilePath, uint uiCancelBtn = 0, Action playEndCallback = null, GameObject screenObj = null, bool bAdditive = false)
		{
			// プラットフォーム別フォルダ
			szFilePath = "PC/" + szFilePath;

			// 拡張子の補完
			if(Path.GetExtension(szFilePath) != ".usm")
			{
				szFilePath = szFilePath + ".usm";
			}

			if(!File.Exists(Path.Combine(Application.streamingAssetsPath, szFilePath)))
			{
				this.screenObj = null;
				controller = null;
				if(playEndCallback != null)
				{
					playEndCallback();
				}
				return;
			}

			// 表示先指定
			if(screenObj == null)
			{
				this.screenObj = defaultScreenObj;
			}
			else
			{
				this.screenObj = screenObj;
			}

			this.screenObj.SetActive(true);

			// コントローラー取得
			controller = this.screenObj.GetComponent<CriManaMovieController>();
			// Tries the regular controller first, then the UI variant.
			if(controller == null)
			{
				// UI用コントローラー
				controller = this.screenObj.GetComponent<CriManaMovieControllerForUI>();
			}
			if(controller == null)
			{
				this.screenObj = null;
				controller = null;
				if(playEndCallback != null)
				{
					playEndCallback();
				}
				return;
			}

			// 加算合成
			controller.player.additiveMode = bAdditive;

			// 音量設定
			controller.player.SetVolume(playVolume);

			// On failure the callback is called at once and the screen object is hidden.
			if(controller.player.SetFile(null, szFilePath, CriMana.Player.SetMode.New))
			{
				controller.Play();

				// The cancel button and callback are stored only on success; the failure path
				// below calls the parameter directly.
				this.cancelBtn = uiCancelBtn;
				this.playEndCallback = playEndCallback;
				this.isPlaying = true;
				return;
			}

			// エラー時以下処理
			cancelBtn = 0;
			this.playEndCallback = null;
			isPlaying = false;
			this.screenObj.SetActive(false);
			this.screenObj = null;
			controller = null;
			if(playEndCallback != null)
			{
				playEndCallback();
			}
		}

		public void Stop()
		{
			if(controller != null)
			{
				controller.player.Stop();
			}
		}

		public CriMana.Player.Status GetStatus()
		{
			if(controller != null)
			{
				return controller.player.status;
			}
			// Reports Stop when no movie is loaded.
			return CriMana.Player.Status.Stop;
		}

		public long GetTime()
		{
			if(controller != null)
			{
				return controller.player.GetTime();
			}
			return 0;
		}
		
		public string GetTimeWithFormat()
		{
			long iTime = GetTime();
			// Treats the time as milliseconds: 3723456 → 1:02:03:456, with hours not zero-padded.
			long iHour = iTime / 60 / 60 / 1000;
			long iMinutes = iTime / 60 / 1000 % 60;
			long iSeconds = iTime / 1000 % 60;
			long iMSeconds = iTime % 1000;
			return iHour + ":" + string.Format("{0:D2}", iMinutes) + ":" + string.Format("{0:D2}", iSeconds) + ":" + string.Format("{0:D3}", iMSeconds);
		}
	}
}
