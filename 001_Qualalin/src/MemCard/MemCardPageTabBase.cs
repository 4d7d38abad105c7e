/*
 * Tracks the selected save/load page and shows it by toggling a pair of objects per page, one with
 * the selected look and one with the unselected look. Both lists are indexed by Page value and
 * need an entry for each of the 12 pages. Init sets every pair, while DrawUpdate swaps only the
 * old and new pairs, so DrawUpdate assumes the objects still match selectPage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.MemCard
{
	public class MemCardPageTabBase : MonoBehaviour
	{
		//----------------------------------------------------------
		//インスペクター

		[SerializeField]
		protected List<GameObject> pageTabOnObj;

		[SerializeField]
		protected List<GameObject> pageTabOffObj;

		//----------------------------------------------------------
		//継承 リソース

		public MemCardMgrBase.Page selectPage {get; private set;}

		//----------------------------------------------------------
		//継承 処理

		public virtual void Init(MemCardMgrBase.Page ePage)
		{
			for(int i = 0; i < (int)MemCardMgrBase.Page.Max; i++)
			{
				if((int)ePage == i)
				{
					this.pageTabOnObj[i].SetActive(true);
					this.pageTabOffObj[i].SetActive(false);
				}
				else
				{
					this.pageTabOnObj[i].SetActive(false);
					this.pageTabOffObj[i].SetActive(true);
				}
			}
			this.selectPage = ePage;
		}

		public virtual void DrawUpdate(MemCardMgrBase.Page eNext)
		{
			// Asking for the current page changes nothing.
			if(this.selectPage != eNext)
			{
				this.pageTabOnObj[(int)eNext].SetActive(true);
				this.pageTabOffObj[(int)eNext].SetActive(false);
				this.pageTabOnObj[(int)this.selectPage].SetActive(false);
				this.pageTabOffObj[(int)this.selectPage].SetActive(true);
				this.selectPage = eNext;
			}
		}
	}
}
