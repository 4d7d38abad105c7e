/*
 * Places the voice touch buttons over one event image. SetData looks up the voice list for a file
 * name and hands each entry to a button, hiding unused buttons. Init hides every button.
 */
using System.Collections.Generic;
using UnityEngine;

using Qualalin.Game;


namespace Qualalin.Omake
{
//>>>>>>>>>>>>>>>>
// Common
//>>>>>>>>>>>>>>>>

	public class OmakeAlbEgTouch : MonoBehaviour
	{
		public List<OmakeAlbEgTouchButton> touchButton;

		public void Init()
		{
			int iItemMax = touchButton.Count;
			for (int i = 0; i < iItemMax; i++) {
				touchButton[i].SetData(null);
			}
			gameObject.SetActive(true);
		}

		public void SetData(string szEgFile)
		{
			var list = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.egVoice.GetEgVoiceData(szEgFile);
			if (list == null || list.Count == 0) {
				Init();
				return;
			}
			// 有効なデータの検査
			if (list[0].touchSize.x < 0) {
				Init();
				return;
			}
			// 配置
			int iItemMax = touchButton.Count;
			int iDataMax = list.Count;
			for (int i = 0; i < iItemMax; i++) {
				if (i < iDataMax) {
					// Entry i goes to slot iDataMax-priority-1: with three entries, priority 0
					// fills slot 2 and priority 2 fills slot 0.
					touchButton[iDataMax-list[i].priority-1].SetData(list[i]);
				} else {
					touchButton[i].SetData(null);
				}
			}
			gameObject.SetActive(true);
		}
	}
}
