/*
 * Loads asset bundles from the streaming assets folder together with their dependencies, keeps
 * them in two registries and serves assets out of them. InitAwake reads the master manifest once
 * into masterManifest. CoLoadAssetBundle walks that dependency graph, orders the bundles so
 * dependencies come first, and calls CoLoadFromMemory for each bundle not yet registered;
 * CoLoadFromMemory hands the new bundle back through the assetBundle field. Bundles named in
 * statonaryAssetBundleNames go into stationaryAssetBundleLists, and all others go into
 * assetBundleLists tagged with a game mode and a BundleType. The asset getters and CoLoadAsset
 * look a bundle up in assetBundleLists first and then in the stationary list, and the
 * UnloadAssetBundle overloads release bundles by name, type or mode.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Qualalin.AssetBundles
{
	public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
	{
		/// <summary>
		/// One manifest entry: a bundle name and only the bundles it depends on directly.
		/// CoLoadAssetBundle expands these into the full chain.
		/// </summary>
		[Serializable]
		public class ManifestInfo
		{
			public string	bundleName;
			public List<string>		dependencies;

			public ManifestInfo()
			{
				bundleName	= "";
				dependencies = new List<string>();
			}
		}

		/// <summary>
		/// Registry entry pairing a loaded bundle with the mode and BundleType that the filtered
		/// unload overloads match on. Entries in the stationary list carry Mode.Max and
		/// BundleType.None.
		/// </summary>
		[Serializable]
		public class AssetBundleInfo
		{
			public Game.Process.Mode				mode;

			public BundleType	bundleType;

			public AssetBundle	assetBundle;

			public AssetBundleInfo(Game.Process.Mode eMode, BundleType eBundleType, AssetBundle assetBundle)
			{
				this.mode		= eMode;
				this.bundleType	= eBundleType;
				this.assetBundle	= assetBundle;
			}
		}
		
		// 検索タイプ
		public enum FindType
		{
			None = 0,			// バンドルパスは同一に出来ている
			Starts,
			Ends,
		}

		public enum BundleType
		{
			None	= 0,		//	管轄無し

			Manager,			// Managerが管理しているBundle

			Max
		}

		/// <summary>
		/// Filled once in InitAwake from the master manifest; CoLoadAssetBundle searches it by
		/// lowercase bundle name.
		/// </summary>
		[SerializeField]
		private List<ManifestInfo>		masterManifest;
		/// <summary>
		/// Scratch list shared by CoLoadAssetBundle calls. It is cleared at the start of each call
		/// and ends up holding that call's load order.
		/// </summary>
		private List<string>			listMaster;

		/// <summary>
		/// 現在読み込んでいるAssetBundle
		/// 領域を把握するのに便利。
		/// </summary>
		public List<string> loadedAssetBundles;

		/// <summary>
		/// AssetBundle
		/// </summary>
		[SerializeField]
		private AssetBundle					assetBundle;
		
		/// <summary>
		/// AssetBundle
		/// </summary>
		[SerializeField]
		private List<string>				assetBundleListsStr;
		
		/// <summary>
		/// AssetBundle全データ
		/// </summary>
		[SerializeField]
		private List<AssetBundleInfo>		assetBundleLists;

		/// <summary>
		/// Bundles that no mode-based or type-based unload touches; only the name-based
		/// UnloadAssetBundle can release them.
		/// </summary>
		[SerializeField]
		private List<AssetBundleInfo>	stationaryAssetBundleLists;

		/// <summary>
		/// Compared against the lowercased name of each newly loaded bundle to decide whether it
		/// goes to the stationary list, so entries must be lowercase.
		/// </summary>
		private string[]	statonaryAssetBundleNames	= new string[]
													{
														"data/fonts.unity3d",
														"data/advslash.unity3d"
													};

		/// <summary>
		/// BundleName
		/// </summary>
		public const string			BUNDLE_NAME			= "PC";							// AssetBundleを格納するフォルダ名(game_systemフォルダ直下を指定)
		/// <summary>
		/// Joined with Application.streamingAssetsPath and a bundle name; for example
		/// "data/fonts.unity3d" gives streamingAssetsPath + "/PC/AssetBundles/data/fonts.unity3d".
		/// </summary>
		public const string			BUNDLE_PATH			= "/" + BUNDLE_NAME + "/AssetBundles/";	// Bundle格納フォルダ
		
		/// <summary>
		/// 初期化処理
		/// </summary>
		protected override void InitAwake()
		{
			 // The registries are created here, so the loading, lookup and unload methods assume
			 // InitAwake has already run.
			 Instance.listMaster				= new List<string>();

			// AssetBundle全データ作成
			Instance.assetBundleListsStr	= new List<string>();
			Instance.assetBundleLists		= new List<AssetBundleInfo>();

			Instance.stationaryAssetBundleLists		= new List<AssetBundleInfo>();

			//-------------------
			string	szPath			= Application.streamingAssetsPath + BUNDLE_PATH + "masterdata";

			// The master bundle holds the AssetBundleManifest listing every bundle and its direct
			// dependencies. It is loaded synchronously so that the manifest is ready before
			// InitAwake returns.
			AssetBundle masterdata	= AssetBundle.LoadFromFile(szPath);

			List<AssetBundleManifest>	outManifest;

			outManifest				= new List<AssetBundleManifest>();
			outManifest.Add(masterdata.LoadAsset("AssetBundleManifest") as AssetBundleManifest);

			Instance.masterManifest	= new List<ManifestInfo>();

			// The out parameter replaces the list created just above with a fresh one.
			SetAssetBundleInfoList(outManifest[0], out Instance.masterManifest);

			// Unload(true) also destroys the manifest object. That is fine here because its names
			// and dependencies were already copied into ManifestInfo entries.
			masterdata.Unload(true);
		}

		/// <summary>
		/// Builds a new list with one entry per bundle, in the manifest's order, keeping only
		/// direct dependencies.
		/// </summary>
		public void SetAssetBundleInfoList(AssetBundleManifest manifest, out List<ManifestInfo> cInfoList)
		{
			cInfoList = new List<ManifestInfo>();
			foreach (var c in manifest.GetAllAssetBundles())
			{
				ManifestInfo info = new ManifestInfo();
				info.bundleName = c;
				info.dependencies.AddRange(manifest.GetDirectDependencies(c));
				cInfoList.Add(info);
			}
		}

		/// <summary>
		/// 管理下のbundleを表示
		/// </summary>
		[Conditional("DEBUG")]
		public void DebugPrintAssetBundle()
		{
			for (int i = 0; i < Instance.assetBundleLists.Count; i++)
			{
				var agent = Instance.assetBundleLists[i];
			}
		}

		#region	名前でUnload
		/// <summary>
		/// 指定名のABアンロード
		/// </summary>
		public void UnloadAssetBundle(string szBundleName, FindType eFindType, string szComment = "")
		{
			_Unload(szBundleName, eFindType, szComment);
		}
		#endregion

		#region	バンドル毎
		/// <summary>
		/// グループ毎のABアンロード
		/// </summary>
		public void UnloadAssetBundle(BundleType eBundleType, string szComment = "")
		{
			// Releases every registered non-stationary bundle of the given type, whatever its
			// mode.
			_Unload(GetAssetBundleInfos(eBundleType), szComment);
		}
		#endregion

		#region	モード毎
		/// <summary>
		/// モード毎のABアンロード
		/// </summary>
		public void UnloadAssetBundle(Game.Process.Mode eMode, BundleType eBundleType = BundleType.Max, string szComment = "")
		{
			// Mode.Max means all modes: every bundle in assetBundleLists is unloaded and the list
			// is emptied, while stationary bundles stay loaded.
			if (eMode == Game.Process.Mode.Max)
			{
				foreach (var info in Instance.assetBundleLists)
				{
					info.assetBundle.Unload(true);
				}
				Instance.assetBundleLists.Clear();
			}
			else
			{
				// Here BundleType.Max means any type, so every bundle tagged with this mode is
				// released.
				if (eBundleType == BundleType.Max)
				{
					_Unload(GetAssetBundleInfos(eMode), szComment + " at BundleType.Max");
				}
				else
				{
					_Unload(GetAssetBundleInfos(eMode, eBundleType), szComment + " at BundleType." + eBundleType);
				}
			}
		}
		#endregion

		/// <summary>
		/// The list comes from FindAll and is a separate copy, so removing entries from
		/// assetBundleLists inside this loop does not disturb the iteration.
		/// </summary>
		private void _Unload(List<AssetBundleInfo> assetBundleInfos, string szComment = "")
		{
			foreach (var info in assetBundleInfos)
			{
				_Unload(info, szComment);
			}
		}
		private void _Unload(AssetBundleInfo assetBundleInfo, string szComment = "")
		{
			Instance.assetBundleLists.Remove(assetBundleInfo);
			// Unload(true) also destroys every asset loaded from the bundle, so objects still
			// using those assets lose their content.
			assetBundleInfo.assetBundle.Unload(true);
		}
		/// <summary>
		/// Searches the mode-tagged list first and the stationary list second, and unloads only the
		/// first match; it returns false when neither list has a match. For example, with
		/// FindType.Starts the query "data/" releases just one of several bundles under data/.
		/// </summary>
		private bool _Unload(string szBundleName, FindType eFindType, string szComment = "")
		{
			AssetBundleInfo info = null;

			info = GetAssetBundleInfo(szBundleName, eFindType);
			if (info != null)
			{
				Instance.assetBundleLists.Remove(info);
				info.assetBundle.Unload(true);
				return true;
			}
			
			info = GetStationaryAssetBundleInfo(szBundleName, eFindType);
			if (info != null)
			{
				Instance.stationaryAssetBundleLists.Remove(info);
				info.assetBundle.Unload(true);
				return true;
			}

			return false;
		}

		public bool IsLoaded(string szFileName)
		{
			return Instance.loadedAssetBundles.Contains(szFileName);
		}

		/// <summary>
		/// Loads a bundle and every bundle it depends on, dependencies first. Bundles already in
		/// either registry are skipped. If the name is found neither in masterManifest nor through
		/// Lib.AddCont, nothing is loaded. An eMode of Max tags the new bundles with the mode
		/// current at load time.
		/// </summary>
		public IEnumerator CoLoadAssetBundle(string szFileName, bool bUseCache, bool bReadAsync, string szPath = "", Game.Process.Mode eMode = Game.Process.Mode.Max)
		{
			// コルーチンの開始宣言。
			Debug.Log("<color=Fuchsia><b>"+new string('/', 38)+" CoLoadAssetBundle("+szFileName+", "+bUseCache+", "+bReadAsync+", , "+szPath+") is Start.</b></color>");

			// Unity bundle names are lowercase, so the request is lowercased before lookup;
			// "Data/UI.unity3d" becomes "data/ui.unity3d".
			var fname = szFileName.ToLower();

			// マニフェスト取得
			ManifestInfo manifestinfo = null;
			manifestinfo = Instance.masterManifest.Find(x => x.bundleName == fname);

			if(manifestinfo == null){
				
				// A bundle missing from the master manifest is looked up through Lib.AddCont. If
				// that lookup also fails, the coroutine ends without loading anything.
				manifestinfo = Lib.AddCont.Instance.GetManifest(fname);
				if (manifestinfo == null)
				{
					yield break;
				}else{
					// Such bundles are read synchronously, whatever the caller asked for.
					bReadAsync = false;	// プロシージャブロック対策
				}
			}

			// 途中のリストを作る
			List<string>	middleList = new List<string>();
			middleList.Add(fname);

			Instance.listMaster.Clear();
			Instance.listMaster.AddRange(middleList);

			bool	bFinish	= false;
			// The walk proceeds one dependency level per pass. Example: A needs B and C, B needs
			// C, and C needs nothing. Pass 1 turns [a] into [b, c], and listMaster becomes [a, b,
			// c]. Pass 2 turns [b, c] into [c]; c is removed and appended again, so listMaster is
			// still [a, b, c]. Pass 3 turns [c] into nothing, so the walk stops.
			while (!bFinish)
			{
				// A name missing from masterManifest takes the dependencies of manifestinfo, the
				// entry found for the requested bundle.
				List<string>	middlenextList	= new List<string>();

				// 依存関係のfileを取得
				foreach (var middleinfo in middleList)
				{
					// Each pass adds the dependencies of the bundles the pass before found.
					string[] arr = (Instance.masterManifest.Find(x => x.bundleName == middleinfo) ?? manifestinfo).dependencies.ToArray();

					middlenextList.AddRange(arr);
				}

				// Distinct drops names that were reached through more than one bundle of the
				// current level.
				middlenextList = middlenextList.Distinct().ToList<string>();

				// Both lists are sorted so that SequenceEqual compares them as sets; the walk also
				// stops when a level reproduces itself.
				middleList.Sort();
				middlenextList.Sort();

				if(middlenextList.Count == 0 || middleList.SequenceEqual(middlenextList))
				{
					bFinish = true; 
				}else{
					foreach (var middleinfo in middlenextList)
					{

						// Removing and re-adding moves a name to the end, so a bundle reached
						// again at a deeper level is placed after everything that needs it.
						if(Instance.listMaster.Contains(middleinfo)){
							Instance.listMaster.Remove(middleinfo);
						}
						Instance.listMaster.Add(middleinfo);
					}

					middleList.Clear();
					middleList.AddRange(middlenextList);
				}
			}

			// After the reverse, the deepest dependencies come first, so each bundle loads after
			// the bundles it depends on; in the example above the order is c, b, a.
			Instance.listMaster.Reverse();

			foreach (var bundleName in Instance.listMaster)
			{

				BundleType	bundletype	= BundleType.None;
				// CheckBundle returns false for names already registered, so a dependency shared
				// by several bundles is loaded only once.
				if (CheckBundle(bundleName, bUseCache, ref bundletype))
				{
					string		szBundlePath	= Application.streamingAssetsPath + BUNDLE_PATH + bundleName;

					// Waits for CoLoadFromMemory, which leaves the new bundle in the assetBundle
					// field for the code below.
					yield return CoLoadFromMemory(szBundlePath, bReadAsync);

					string[] asset = Instance.assetBundle.GetAllAssetNames();

					// For a scene bundle, only the first scene path is loaded, additively. The
					// bundle is tagged with the mode as below, so a per-mode unload releases it.
					if (Instance.assetBundle.isStreamedSceneAssetBundle)
					{
						string[] allscenePath		= Instance.assetBundle.GetAllScenePaths();
						string   szSceneName		= Path.GetFileNameWithoutExtension(allscenePath[0]);
						// The scene load is started but not awaited, so the loop moves on to the
						// next bundle while the scene loads.
						SceneManager.LoadSceneAsync(szSceneName,UnityEngine.SceneManagement.LoadSceneMode.Additive);
						Instance.assetBundleLists.Add(new AssetBundleInfo((eMode == Game.Process.Mode.Max) ? Game.Process.Instance.NowMode : eMode, bundletype, Instance.assetBundle));
						Instance.assetBundle	= null;
					}
					else
					{
						// Stationary names get no mode tag, so mode-based and type-based unloads
						// leave them loaded.
						if (Instance.statonaryAssetBundleNames.Contains(bundleName.ToLower()))
						{
							if (GetStationaryAssetBundleInfo(bundleName, FindType.None) == null)
							{
								Instance.stationaryAssetBundleLists.Add(
									new AssetBundleInfo(
											Game.Process.Mode.Max,
											BundleType.None,
											Instance.assetBundle));
							}
						}
						else
						{
							// Mode.Max here means no mode was given, so the bundle is tagged with
							// the mode current at load time.
							Game.Process.Mode	eNewMode	= (eMode == Game.Process.Mode.Max) ? Game.Process.Instance.NowMode : eMode;
							Instance.assetBundleLists.Add(
								new AssetBundleInfo(
										eNewMode,
										bundletype,
										Instance.assetBundle));
						}
						Instance.assetBundle	= null;
					}
				}
			}
		}

		/// <summary>
		/// AssetBundleListsの状態を更新
		/// </summary>
		[Conditional("DEBUG")]
		private void SetAssetBundleListsStr()
		{
			Instance.assetBundleListsStr.Clear();
			foreach (var info in Instance.assetBundleLists)
			{
				Instance.assetBundleListsStr.Add(info.mode + "," + info.bundleType + "," + info.assetBundle.name);
			}
		}

		/// <summary>
		/// チェック&クリア処理
		/// </summary>
		/// <param name="szBundleName"></param>
		/// <param name="bUseCache"></param>
		/// <param name="eBundleType"></param>
		/// <returns></returns>
		private bool CheckBundle(string szBundleName, bool bUseCache, ref BundleType eBundleType)
		{
			// Returns false when a bundle with exactly this lowercase name is already in the
			// mode-tagged or the stationary list, so the caller skips it. Otherwise it sets
			// eBundleType to None and returns true.
			szBundleName		= szBundleName.ToLower();

			if (GetAssetBundleInfo(szBundleName, FindType.None) != null)
			{
				// キャッシュ使う時はLOAD済みは処理しない
				return false;
			}
			if (GetStationaryAssetBundleInfo(szBundleName, FindType.None) != null)
			{
				// キャッシュ使う時はLOAD済みは処理しない
				return false;
			}

			eBundleType	= BundleType.None;

			return true;
		}

		/// <summary>
		/// OBに読み込んだデータからアセットバンドルを作成
		/// </summary>
		/// <param name="szBundlePath"></param>
		/// <param name="bReadAsync"></param>
		/// <returns></returns>
		public IEnumerator CoLoadFromMemory(string szBundlePath, bool bReadAsync)
		{
			// Reads the whole file into a byte array and builds the bundle from memory. The result
			// goes into the assetBundle field rather than a return value, so callers must yield on
			// this coroutine and then read that field.
			AssetBundleCreateRequest resultAssetBundle = null;

			byte[]	bytes = null;

			if( bReadAsync ){
				using (FileStream fs = new FileStream(szBundlePath, FileMode.Open, FileAccess.Read))
				using (var br = new BinaryReader(fs)) {
					using (MemoryStream ms = new MemoryStream()) {
						// BinaryReader.Reed() をパートに分割して、mの使用量を押さえます。
						long lastsize	= fs.Length;
						int	 partsize	= 0;

						// Reads at most 10485760 bytes per frame. For example, a 25,000,000-byte
						// file takes three frames, reading 10485760, 10485760 and then 4028480
						// bytes.
						while (lastsize > 0) {
							if (lastsize < 10485760) {
								partsize = (int)lastsize;
							} else {
								partsize = 10485760;
							}
							var rcount = br.ReadBytes(partsize);
							ms.Write(rcount, 0, partsize);

							lastsize -= rcount.Length;

							// Yielding after each part spreads the file read across frames.
							yield return null;
						}

						bytes = ms.ToArray();
					}
				}

				resultAssetBundle = AssetBundle.LoadFromMemoryAsync(bytes);
				// Waits here until Unity has finished building the bundle from the bytes.
				yield return new WaitWhile(() => !resultAssetBundle.isDone);

				Instance.assetBundle = resultAssetBundle.assetBundle;
			}else{
				// On the synchronous path, both the file read and the bundle creation finish
				// within this frame.
				bytes	= File.ReadAllBytes(szBundlePath);

				this.assetBundle = AssetBundle.LoadFromMemory(bytes);
			}
		}

		#region	アセットを(まとめて)取得する
		#region	名称指定で取得
		/// <summary>
		/// AssetBundleからオブジェクト取得
		/// </summary>
		public GameObject GetGameObject(string szAssetName, string szPath)
		{
			// Returns null when the bundle is not registered, the asset is missing, or the asset
			// is not a GameObject.
			return LoadAsset(szAssetName, szPath) as GameObject ;
		}

		/// <summary>
		/// AssetBundleから画像取得
		/// </summary>
		public Texture2D GetTexture(string szAssetName, string szPath)
		{
			return LoadAsset(szAssetName, szPath) as Texture2D ;
		}

		/// <summary>
		/// AssetBundleからスプライト取得
		/// </summary>
		public Sprite GetSprite(string szAssetName, string szPath)
		{
			return LoadAsset(szAssetName, szPath) as Sprite;
		}

		/// <summary>
		/// AssetBundleからマテリアル取得
		/// </summary>
		public Material GetMaterial(string szAssetName, string szPath)
		{
			return LoadAsset(szAssetName, szPath) as Material;
		}
		#endregion
		#endregion

		#region	Vridgeからの作業用
		/// <summary>
		/// 名称からAssetBundleInfoリストを獲得
		/// </summary>
		private List<AssetBundleInfo>	GetAssetBundleInfos(string szBundleName)
		{
			szBundleName = szBundleName.ToLower();
			// Returns every registered entry whose bundle name equals the lowercased query, or an
			// empty list when none does.
			return Instance.assetBundleLists.FindAll(x => x.assetBundle.name == szBundleName);
		}

		/// <summary>
		/// BundleTypeからAssetBundleInfoリストを獲得
		/// </summary>
		private List<AssetBundleInfo>	GetAssetBundleInfos(BundleType eBundleType)
		{
			return Instance.assetBundleLists.FindAll(x => x.bundleType == eBundleType);
		}

		/// <summary>
		/// ModeからAssetBundleInfoリストを獲得
		/// </summary>
		private List<AssetBundleInfo>	GetAssetBundleInfos(Game.Process.Mode eMode)
		{
			return Instance.assetBundleLists.FindAll(x => x.mode == eMode);
		}

		private List<AssetBundleInfo>	GetAssetBundleInfos(Game.Process.Mode eMode, BundleType eBundleType)
		{
			return Instance.assetBundleLists.FindAll(x => x.mode == eMode && x.bundleType == eBundleType);
		}

		/// <summary>
		/// 名前からAssetBundleInfoを獲得
		/// </summary>
		private AssetBundleInfo	GetAssetBundleInfo(string szBundleName, FindType eFindType = FindType.None)
		{
			szBundleName	= szBundleName.ToLower();

			// Starts and Ends return the first entry, in load order, whose name begins or ends
			// with the query; any other value needs an exact match. For example, "ui.unity3d" with
			// Ends matches "data/ui.unity3d", and it also matches "data/gameui.unity3d" if that
			// one was loaded first.
			switch (eFindType)
			{
				case FindType.Starts:
					return Instance.assetBundleLists.Find(x => x.assetBundle.name.StartsWith(szBundleName));

				case FindType.Ends:
					return Instance.assetBundleLists.Find(x => x.assetBundle.name.EndsWith(szBundleName));

				default:
					return Instance.assetBundleLists.Find(x => x.assetBundle.name == szBundleName);
			}
		}

		private AssetBundleInfo	GetStationaryAssetBundleInfo(string szBundleName, FindType eFindType = FindType.None)
		{
			szBundleName	= szBundleName.ToLower();

			// Uses the same matching rules as GetAssetBundleInfo, applied to the stationary list.
			switch (eFindType)
			{
				case FindType.Starts:
					return Instance.stationaryAssetBundleLists.Find(x => x.assetBundle.name.StartsWith(szBundleName));

				case FindType.Ends:
					return Instance.stationaryAssetBundleLists.Find(x => x.assetBundle.name.EndsWith(szBundleName));

				default:
					return Instance.stationaryAssetBundleLists.Find(x => x.assetBundle.name == szBundleName);
			}
		}

		/// <summary>
		/// Asset取得
		/// </summary>
		private Object LoadAsset(string szAssetName, string szPath)
		{
			Object		resultAssetBundle	= null;

			// szPath is a bundle name matched exactly; when both lists hold it, the mode-tagged
			// list wins.
			var info	= GetAssetBundleInfo(szPath);
			if (info == null)
			{
				info	= GetStationaryAssetBundleInfo(szPath);
			}
			if (info != null)
			{
				resultAssetBundle	= info.assetBundle.LoadAsset(szAssetName);
			}

			return resultAssetBundle;
		}

		public IEnumerator CoLoadAsset<T>(string szAssetName, string szBundleName, Action<T, string, bool> callback, bool bLoadAsync = false, bool bActive = true)
			 where T : Object
		{
			// Finds the bundle the same way LoadAsset does. If no bundle is registered, the
			// coroutine ends and callback is never called; otherwise callback receives the asset
			// (which may be null), the asset name and bActive unchanged.
			AssetBundleInfo info = GetAssetBundleInfo(szBundleName);

			if (info == null)
			{
				info	= GetStationaryAssetBundleInfo(szBundleName);
			}

			if (info != null)
			{
				T		resultObject	= null;

				if (bLoadAsync)
				{
					AssetBundleRequest resultRequest = info.assetBundle.LoadAssetAsync<T>(szAssetName);
					// Waits one frame at a time until the asynchronous asset load completes.
					yield return new WaitWhile(() => !resultRequest.isDone);
					resultObject = resultRequest.asset as T;
				}
				else
				{
					resultObject	= info.assetBundle.LoadAsset<T>(szAssetName);
				}

				if (callback != null)
				{
					callback(resultObject, szAssetName, bActive);
				}
			}
		}
	}
	#endregion
}
