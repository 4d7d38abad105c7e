/*
 * Project text window UI that adds a pair of face-talk windows and a dictionary icon. Once
 * started, each Update runs AlphaUpdate on both face windows, and FaceOff hides them and resets
 * Lucy's face state.
 */
using UnityEngine;

using Qualalin.Util;
using Qualalin.Game;

namespace Qualalin.Adv2
{
	public class Adv2UiWindow : Adv2UiWindowBase
	{
		//顔会話ウィンドウ用
		[SerializeField] protected	Adv2UiCursorIconBase	dictIcon;

		[SerializeField] private	Adv2UiTextWindow		faceWindow;
		public						Adv2UiTextWindow		FaceWindow {get{return(faceWindow);}}
		[SerializeField] private	Adv2UiTextWindow		lucyFc;
		public						Adv2UiTextWindow		LucyFc {get{return(lucyFc);}}

		protected override void Update()
		{
			base.Update();
			if(started == true)
			{
				if(faceWindow != null)
				{
					faceWindow.AlphaUpdate();
					lucyFc.AlphaUpdate();
				}
			}
		}

		/// <summary>
		/// Besides hiding both windows, it clears Lucy's FACE layer and stores FC_OFF as the FACE
		/// command in the script command state.
		/// </summary>
		public void FaceOff()
		{
			if(faceWindow != null)
			{
				faceWindow.Off();
				lucyFc.Off();
				SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.lucy.ChangeNone(Lucy.Type.FACE);
				SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.gbal.adv2.scriptCmd.SetLcyCmd(Lucy.Type.FACE, "FC_OFF");
			}
		}

		public void SetDictIcon(bool bActive)
		{
			dictIcon.gameObject.SetActive(bActive);
		}

	}
}
