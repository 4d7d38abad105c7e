/*
 * Lists unlockable events and starts the chosen one as an adventure scene; an item unlocks when
 * any of its system flags is set. On decide, the selection and scroll position are stored in
 * rdev.omk before the scene is set up. Init reads them back when the previous mode was Adv2, so
 * the list reopens where it was left.
 */
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Omake {

	public class OmakeEventMgrBase : OmakeMgrBase {
		[Header("Event")]
		[SerializeField] protected bool advStart;
		[SerializeField] protected QualalinScrollRect listScrollRect;
		[SerializeField] protected int viewportH;
		[SerializeField] protected Vector2 contentAnchorPos;
		[SerializeField] protected float contentAnchorPosMaxY;
		[SerializeField] protected Vector2 contentSize;

		/// <summary>
		/// advStart is cleared before base.Init. Coming back from Adv2 restores the saved item,
		/// page and, if there is a scroll rect, the scroll offset; any other entry starts at the
		/// top. The stored values are read before rdev.omk.InitData runs.
		/// </summary>
		protected override void Init () {
			advStart		 = false;
			
			base.Init();
			if(Process.lastMode == Process.Mode.Adv2)
			{
				selectItem = SingletonMonoBehaviour<QualalinGame>.Instance.rdev.omk.omkEveSelectItem;
				selectPage = SingletonMonoBehaviour<QualalinGame>.Instance.rdev.omk.omkEveSelectPage;
				if ( null != listScrollRect ) contentAnchorPos.y = SingletonMonoBehaviour<QualalinGame>.Instance.rdev.omk.omkEveContentAnchorPosY;
			}
			else
			{
				contentAnchorPos.y = 0f;
			}

			SingletonMonoBehaviour<QualalinGame>.Instance.rdev.omk.InitData();
		}

		protected override OmakeData.OmakeDataHave CheckHaveItem ( OmakeData.OmakeDataItem item ) {
			OmakeData.OmakeDataHave have = new OmakeData.OmakeDataHave();
			int				flagCnt;
			// Any one matching flag unlocks the item. The loop stops at the first match, so the
			// data is appended once.
			for ( int nItem = 0 ; nItem < ( flagCnt = item.flags.Count ) ; nItem++ ) {
				int				SF = 0;
				if ( true == UsrDef.EnumTryParse( "SF", item.flags[nItem], out SF ) && true == SingletonMonoBehaviour<QualalinGame>.Instance.penv.sysflag.Get( SF ) ) {
					have.datas.AddRange( item.datas );
					have.enable = true;
					break;
				}
			}
			return have;
		}

		/// <summary>
		/// A locked item plays a rejection sound and returns false. Otherwise input stops, a new
		/// game process starts with the current names, and the item's data[0] and data[1] go to
		/// AdvSetting with Process.Mode.OmkEve. Marking rdev.omk enabled and saving the position
		/// lets Init restore the list afterwards.
		/// </summary>
		protected override bool DataSelectOk () {
			if ( false == havePages[selectPage].haves[selectItem].enable ) {
				SoundUtil.Sse.Play("SSE_003");
				return false;
			}

			inputUpdate	 = false;
			SingletonMonoBehaviour<QualalinGame>.Instance.NewGameProcess( true );
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.fname = SingletonMonoBehaviour<QualalinGame>.Instance.rdev.fname;
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.lname = SingletonMonoBehaviour<QualalinGame>.Instance.rdev.lname;
			advStart = true;
			string adv = havePages[selectPage].haves[selectItem].datas[0];
			string cpt = havePages[selectPage].haves[selectItem].datas[1];
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.AdvSetting(adv, cpt, Process.Mode.OmkEve, false);
			
			SingletonMonoBehaviour<QualalinGame>.Instance.rdev.omk.enable = true;
			
			SingletonMonoBehaviour<QualalinGame>.Instance.rdev.omk.omkEveSelectItem = selectItem;
			SingletonMonoBehaviour<QualalinGame>.Instance.rdev.omk.omkEveSelectPage = selectPage;
			if(listScrollRect != null){
				SingletonMonoBehaviour<QualalinGame>.Instance.rdev.omk.omkEveContentAnchorPosY = listScrollRect.content.anchoredPosition.y;
			}

			TouchRejecter.Instance.Touch(false);
			SoundUtil.Sse.Play("SSE_000");
			return base.DataSelectOk();
		}

		/// <summary>
		/// Goes to Adv2 when an event was started, otherwise returns to the mode popped from
		/// Process.
		/// </summary>
		protected override void SetNextMode () {
			nextMode		   = advStart ? Process.Mode.Adv2 : Process.Popd();
		}
	}
}
