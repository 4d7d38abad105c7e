/*
 * Defines the serialized data behind the bonus screen's pages. Each OmakeDataPage lists
 * OmakeDataItem entries, each with a title, data strings, unlock flag names and a sprite.
 * OmakeDataHavePage mirrors it with OmakeDataHave records of what is unlocked. OmkEveMgr walks
 * pages[i].items in order and builds one have record per item, so items and haves pair up by
 * index. Constructors allocate every list, and Clear empties them in place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Omake
{
	//--- おまけ画面のページ構造体
	public class OmakeData : MonoBehaviour
	{
		//--- データセット構造体
		[System.Serializable]
		public class OmakeDataItem
		{
			public string title;                // アイテムのタイトル
			public int page;
			public int ofs;
			public int max;                     // 総数
			/// <summary>
			/// OmkEveMgr reads entries 0, 2 and 3 of this list and counts its length toward the
			/// completion percentage.
			/// </summary>
			public List<string> datas;			// データ
			public List<string> flags;          // 解禁フラグ
			public Sprite sprite;				// スプライト

			public OmakeDataItem()
			{
				page = 0;
				ofs = 0;
				max = 0;
				title = "";
				datas = new List<string>();
				flags = new List<string>();
				sprite = null;
			}

			public void Clear()
			{
				page = 0;
				ofs = 0;
				max = 0;
				title = "";
				datas.Clear();
				flags.Clear();
				sprite = null;
			}
		}

		//--- 所持データセット
		[System.Serializable]
		public class OmakeDataHave
		{
			public List<string> datas;
			public bool enable;

			public OmakeDataHave()
			{
				datas = new List<string>();
				enable = false;
			}

			public void Clear()
			{
				datas.Clear();
				enable = false;
			}
		}

		//--- おまけ画面のページ構造体
		[System.Serializable]
		public class OmakeDataPage
		{
			public List<OmakeDataItem> items;

			public OmakeDataPage()
			{
				items = new List<OmakeDataItem>();
			}
		}

		//--- 所持データ画面のページ構造体
		[System.Serializable]
		public class OmakeDataHavePage
		{
			public List<OmakeDataHave> haves;
			public OmakeDataHavePage()
			{
				haves = new List<OmakeDataHave>();
			}
			public void Clear()
			{
				haves.Clear();
			}
		}

        public Omake.OmakeType omakeType;
        [Header("DataUpdate")]
		[SerializeField] int pageMax;
		[SerializeField] string jsonFile;
		[SerializeField] string thumbPath;
		public List<OmakeDataPage> pages;
	}
}
