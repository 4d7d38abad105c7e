/*
 * One touch area over an event image. SetData copies a voice entry into the button's own record,
 * created on first use, and places and sizes the RectTransform from it. A null entry clears the
 * record and hides the button. Clicking plays the stored voice name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Qualalin.Game;
using Qualalin.Util;
using HeaderAttribute = UnityEngine.HeaderAttribute;


namespace Qualalin.Omake
{
//>>>>>>>>>>>>>>>>
// Common
//>>>>>>>>>>>>>>>>

	public class OmakeAlbEgTouchButton : MonoBehaviour
	{
//================
// 変数定義
//================

		[SerializeField]
		private RectTransform rectTransform;
		[SerializeField]
		private EventTrigger eventTrigger;
		[SerializeField]
		private OmakeRaycastDetector raycastDetector;

		[SerializeField, Header("Data")]
		private AppGameDataEgVoiceData.EgVoiceData egVoiceData;

//================
// 関数定義
//================

		public void SetData(AppGameDataEgVoiceData.EgVoiceData cEgVoiceData)
		{
			if (egVoiceData == null) {
				egVoiceData = new AppGameDataEgVoiceData.EgVoiceData();
			}
			// Null hides the button, and the existing record is cleared rather than replaced.
			if (cEgVoiceData == null) {
				egVoiceData.Clear();
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);
			egVoiceData.CopyFrom(cEgVoiceData);
			rectTransform.anchoredPosition = egVoiceData.touchPosi;
			rectTransform.sizeDelta        = egVoiceData.touchSize;
		}

		public void OnClickedVoiPlay()
		{
			SoundUtil.VoiPlay(egVoiceData.voiceName);
		}
	}
}
