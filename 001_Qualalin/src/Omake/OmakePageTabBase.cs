/*
 * Marks the current extras page by switching a pair of on and off tab objects per page. Init sets
 * every page's pair and records drawPage. After that, SetDraw flips only the previously drawn pair
 * and the new one, so Init must run first. Both lists are indexed by page number, and either list
 * may be left empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Qualalin.Omake
{
	// オマケページタブ基底
	public class OmakePageTabBase : MonoBehaviour
	{
		[SerializeField] protected OmakeMgrBase				mgrBase;			// オマケ管理
		[SerializeField] protected List<GameObject>			pageTabOnObj;		// タブオブジェクトON
		[SerializeField] protected List<GameObject>			pageTabOffObj;		// タブオブジェクトOFF
		[SerializeField] protected int						drawPage;			// 描画ページ	

		virtual public void Init( int iPage )
		{
			var max				=	pageTabOnObj.Count;
			for (var page=0; page<max; ++page) {
				if (page	==	iPage) {
					// Each list is only checked for being empty, so a non-empty list needs an
					// entry for every page counted in pageTabOnObj.
					if (pageTabOnObj.Count>0) {
						pageTabOnObj[page].SetActive( true );
					}
					if (pageTabOffObj.Count>0) {
						pageTabOffObj[page].SetActive( false );
					}
				}
				else {
					if (pageTabOnObj.Count>0) {
						pageTabOnObj[page].SetActive( false );
					}
					if (pageTabOffObj.Count>0) {
						pageTabOffObj[page].SetActive( true );
					}
				}
			}
			drawPage			=	iPage;
		}

		virtual public void SetDraw( int iPage )
		{
			if (drawPage			!=	iPage) {
				if (pageTabOnObj.Count>0) {
					pageTabOnObj[drawPage].SetActive( false );
				}
				if (pageTabOffObj.Count>0) {
					pageTabOffObj[drawPage].SetActive( true );
				}
				if (pageTabOnObj.Count>0) {
					pageTabOnObj[iPage].SetActive( true );
				}
				if (pageTabOffObj.Count>0) {
					pageTabOffObj[iPage].SetActive( false );
				}
				drawPage		=	iPage;
			}
		}
	}
}
