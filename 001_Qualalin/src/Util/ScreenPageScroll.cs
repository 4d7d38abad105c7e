/*
 * A page-flip image viewer. CoStart loads an image-data prefab from an asset bundle once, fills
 * the ScreenScrollContents panels, sets up ScreenScrollView and fades in, blocking Joycon and
 * touch input until it is ready. CoRun then waits until isActive becomes false, set either by
 * OnClickedCancel or the IsActive setter, and fades out. OnDisable empties the panels and destroys
 * the loaded data, so the next CoStart loads it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Qualalin.Common;
using Qualalin.Lib;
using System;
using Qualalin.Util;

namespace Qualalin.Util
{
	public class ScreenPageScroll : MonoBehaviour
	{
		public const string JOYCON_NAME = "ScreenPageScroll";

		/// <summary>
		/// started is true once CoStart has finished, and it guards the page-arrow handlers.
		/// </summary>
		[SerializeField]
		private bool started = false;
		[SerializeField]
		private bool isActive = false;

		[SerializeField]
		private ScreenScrollView screenScrollView = null;                      // ページめくり処理.
		[SerializeField]
		private Transform scrollContensTransform = null;                       // スクロール対象コンテンツ座標管理.
		[SerializeField]
		private float pageWidth = 1920.0f;                             // 1ページ当たりの横幅.
		[SerializeField]
		private float pageWaitTime = 10.0f;                            // 1ページ当たりの表示時間
		[SerializeField]
		private ScrollImageDatas imgDatas = null;                              // データ(プレハブでシーンに配置しておく必要があります)

		[SerializeField]
		private CanvasGroup canvasGrp;              //[常設]フェードイン、アウト用

		[SerializeField, Space]
		private ArrowAnim leftArrowAnim = null;              // 左矢印アニメーション.
		[SerializeField]
		private ArrowAnim rightArrowAnim = null;              // 右矢印アニメーション.

		[SerializeField, Space]
		private bool startIsRandom = true;                               // スクロール開始ページの設定.false:0,true:ランダム

		[SerializeField]
		private bool loopInfinity = false;                                // 無限ループ.

		public bool Started { get => started; }
		public bool IsActive { set => isActive = value; }

		void Awake()
		{
			started = false;
			canvasGrp.alpha = 0.0f;
		}

		void OnDisable()
		{
			started = false;
			canvasGrp.alpha = 0.0f;

			// Every child of scrollContensTransform must carry a ScrollImagePanel, otherwise
			// GetComponent returns null here.
			for (int i = 0; i < scrollContensTransform.childCount; i++)
			{
				ScrollImagePanel panel = scrollContensTransform.GetChild(i).gameObject.GetComponent<ScrollImagePanel>();
				panel.gameObject.SetActive(false);
				panel.SetData(null, "");
			}


			if (imgDatas != null)
				Destroy(imgDatas.gameObject);

			imgDatas = null;
		}



		/// <summary>
		/// When imgDatas still exists, loading and the fade-in are skipped and the view is simply
		/// shown at full alpha.
		/// </summary>
		public IEnumerator CoStart(string szAssetBundleName = "Data/Manual/Manual.unity3d", string szPrefabName = "ManualImageDatas")
		{

			// Limits Joycon handling to this screen's name and switches it off while loading; it
			// is switched back on at the end of this method.
			Joycon.ValidName = JOYCON_NAME;
			Joycon.enabled = false;

			SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(false);

			if (imgDatas == null)
			{
				started = false;
				canvasGrp.alpha = 0.0f;

				bool bAsync = true;

				yield return LoadUtil.CoLoad(szAssetBundleName);
				yield return LoadUtil.CoLoadAsset<GameObject>(szPrefabName, szAssetBundleName, (srcobj, assetname, bActive) =>
				{
					imgDatas = SysUtility.ObjInstantiate(srcobj, gameObject, true).GetComponent<ScrollImageDatas>();
				}, bAsync, true);

				// Slots beyond the data count are hidden. With 5 slots and 3 data entries, slots
				// 0–2 are filled, slots 3–4 are hidden and iViewData ends at 3.
				int iViewData = 0;
				ScreenScrollContents contents = scrollContensTransform.gameObject.GetComponent<ScreenScrollContents>();
				for (int i = 0; i < contents.listContents.Count; i++)
				{
					ScrollImagePanel img = contents.listContents[i].GetComponent<ScrollImagePanel>();
					if (iViewData < imgDatas.GetDataMax())
					{
						img.SetData(imgDatas.GetSprite(i), imgDatas.GetText(i));
						iViewData++;
					}
					else
					{
						scrollContensTransform.GetChild(i).gameObject.SetActive(false);
						img.SetData(null, null);
					}
				}

				if (iViewData == 0)
				{
					screenScrollView.gameObject.SetActive(false);
				}
				else
				{
					// Random.Range with int bounds excludes the upper value, so with 3 pages the
					// start page is 0, 1 or 2. Seeding from frameCount resets Unity's global
					// random state.
					UnityEngine.Random.InitState(Time.frameCount);
					screenScrollView.Setup(this, iViewData, startIsRandom ? UnityEngine.Random.Range(0, iViewData) : 0, pageWidth, pageWaitTime, loopInfinity);
					screenScrollView.gameObject.SetActive(true);
				}

				yield return StaticLib.CoAlphaIn(0.25f, (x) => canvasGrp.alpha = x);  //0.25秒でフェードイン
			}

			canvasGrp.alpha = 1.0f;

			started = true;
			isActive = true;

			Joycon.enabled = true;

			SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(true);

		}

		public IEnumerator CoRun()
		{
			// Polls once per frame, so the fade-out starts only after something sets isActive to
			// false.
			while (isActive)
			{
				yield return null;
			}

			yield return StaticLib.CoAlphaOut(0.25f, (x) => canvasGrp.alpha = x);  //0.25秒でフェードアウト

		}

		/// <summary>
		/// Input stays disabled after a cancel and is enabled again only by the next CoStart.
		/// </summary>
		public void OnClickedCancel()
		{
			SoundUtil.Sse.Play("SSE_002");

			isActive = false;

			//OMVのJOYCON非対象にする
			Joycon.enabled = false;

			SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(false);
		}

		public void OnClickedPrevData()
		{
			if (!started)
				return;

			// The arrow animation and sound play only when PrevPage returns true.
			if (screenScrollView.PrevPage())
			{
				leftArrowAnim.Play();
				SoundUtil.Sse.Play("SSE_005");
			}
		}

		public void OnClickedNextData()
		{
			if (!started)
				return;

			if (screenScrollView.NextPage())
			{
				rightArrowAnim.Play();
				SoundUtil.Sse.Play("SSE_005");
			}
		}

		/// <summary>
		/// Shows or hides the two arrows. With no arguments, the left arrow is hidden and the right
		/// one is shown.
		/// </summary>
		public void SetYajiActive(bool bL = false, bool bR = true)
		{
			leftArrowAnim.gameObject.SetActive(bL);
			rightArrowAnim.gameObject.SetActive(bR);
		}
	}
}
