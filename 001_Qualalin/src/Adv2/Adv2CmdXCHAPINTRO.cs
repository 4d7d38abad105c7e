/*
 * Command that plays the chapter intro. It switches engine input to None, returns at once in omake
 * mode, loads the intro bundle and instantiates its ChapIntro prefab under the manager's object.
 * It then sets the chapter name and title text and plays the animation, with one callback for a
 * sound effect and one for a voice. It waits until both the animation and the voice have ended,
 * fades to black over half a second and destroys the intro object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Qualalin.Util;
using static Qualalin.Game.Process;

namespace Qualalin.Adv2
{
	public class Adv2CmdXCHAPINTRO : Adv2CmdBase
	{
		public Adv2CmdXCHAPINTRO() : base(true, RunType.Enumerator, RunType.Enumerator) {}
		public override IEnumerator CoRun()
		{
			engine.Input.ChangeState(Adv2Input.State.None);
			if(Adv2Engine.IsOmake() == true){ yield break; }
			BundleAnimaChapIntro advchapintro = null;
			const string assetbundlepath = "data/advchapintro/advchapintro.unity3d";
			yield return LoadUtil.CoLoad(assetbundlepath, false, true, Mode.Max);
			yield return LoadUtil.CoLoadAsset<GameObject>
			(
				"ChapIntro", assetbundlepath,
				(GameObject srcobj, string assetname, bool bActive) =>
				{
					advchapintro = SysUtility.ObjInstantiate(srcobj, engine.Mgr.gameObject, true)
						.GetComponent<BundleAnimaChapIntro>();
				}, true
			);
			if(advchapintro != null)
			{
				//イントロアニメ細工はここで . . .
				//--------------------------------------
				Qualalin.Game.PrjAssign.Chapter chapter = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.gbal.note.chapter;
				// The voice name pairs the chapter number with that number plus 11, each padded to
				// four digits; chapter 3 gives NAK_0003_0014.
				string vofile = "NAK_" + ((int)(chapter)).ToString("D4") + "_" + (((int)(chapter)) + 11).ToString("D4");
				string chap   = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.languages.chapter.GetWord((int)chapter);
				string title  = SingletonMonoBehaviour<Qualalin.Game.QualalinGame>.Instance.languages.chapTitle.GetWord((int)chapter);
				advchapintro.Init(chap + ((title.Length >= 3) ? ("\n" + title) : "") ); //titleが３文字未満なら改行しない。
				advchapintro.PlayStart(() =>
				{
					SoundUtil.Sse.Play("SSE_014");
				},
				() =>
				{
					SoundUtil.VoiPlay(vofile);
				});
				while(advchapintro.IsPlaying == true)
				{
					yield return null;
				}
				while(SoundUtil.Voi.IsPlaying() == true)
				{
					yield return null;
				}
				//ブラックアウト
				yield return Fade.Instance.CoBlackOut(0.5f);
				advchapintro.DestorySelf();
				LoadUtil.Unload("data/advchapintro.unity3d");
				yield return null;	
			}
		}
	}
}
