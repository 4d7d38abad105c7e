/*
 * A static facade over the AssetBundleManager singleton. Bundle loads, loaded checks and asset
 * loads first pass the bundle name through GetBundleName, which drops the segment before the leaf,
 * while the Unload overloads pass their arguments on unchanged. CoLoadAndLoadAssets chains a
 * bundle load and then an asset load. The file helpers look under PC/AssetBundles inside
 * StreamingAssets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;
using Qualalin.AssetBundles;
using static Qualalin.Game.Process;



namespace Qualalin.Util
{
	public class LoadUtil
	{
		//取得可能な場合はbaseACB＋"カテゴリ"＋"ブロック"をbaseACB＋"ブロック"に変換した名称で返却する.
		static string GetBundleName(string szBundleName)
		{
			string[] arrname = szBundleName.Split(DELIMITERS);
			if (arrname.Length < 2)
				return szBundleName;
			// Only the segment just before the leaf is removed; other segments are kept as they are.
			string resulstr = string.Join("/", arrname.Where((s, i) => i != arrname.Length - 2).ToArray());
			return resulstr;
		}

		public static void Unload(string szBundleName, AssetBundleManager.FindType eFindType = AssetBundleManager.FindType.None, string szComment = "")
		{
			SingletonMonoBehaviour<AssetBundleManager>.Instance.UnloadAssetBundle(szBundleName, eFindType, szComment);
		}

		public static void Unload(AssetBundleManager.BundleType eBundleType, string szComment = "")
		{
			SingletonMonoBehaviour<AssetBundleManager>.Instance.UnloadAssetBundle(eBundleType, szComment);
		}

		public static void Unload(Mode eMode, AssetBundleManager.BundleType eBundleType = AssetBundleManager.BundleType.Max, string szComment = "")
		{
			SingletonMonoBehaviour<AssetBundleManager>.Instance.UnloadAssetBundle(eMode, eBundleType, szComment);
		}

		//AB＋自動アンロードロードアセット情報取得(一括）
		public static IEnumerator CoLoadAndLoadAssets<T>(string szAssetName, string szBundleName, Action<T, string, bool> callback, bool bUseCache = false) where T : UnityEngine.Object
		{
			//バンドル読み込み
			yield return CoLoad(szBundleName, bUseCache);
			//バンドルからの情報取得
			yield return CoLoadAsset(szAssetName, szBundleName, callback);
		}

		/// <summary>
		/// This is an iterator method, so the name is converted only when the caller starts running
		/// the coroutine, not at call time.
		/// </summary>
		public static IEnumerator CoLoad(string szBundleName, bool bUseCache = false, bool bReadAsync = true, Mode eMode = Mode.Max)
		{
			szBundleName = GetBundleName(szBundleName);
			yield return SingletonMonoBehaviour<AssetBundleManager>.Instance.CoLoadAssetBundle(szBundleName, bUseCache, bReadAsync, "", eMode);
		}

		public static bool IsLoaded(string szBundleName)
		{
			szBundleName = GetBundleName(szBundleName);
			return SingletonMonoBehaviour<AssetBundleManager>.Instance.IsLoaded(szBundleName);
		}

		//ロード済みのアセットバンドルからの情報取得
		public static IEnumerator CoLoadAsset<T>(string szAssetName, string szBundleName, Action<T, string, bool> callback, bool bLoadAsync = true, bool bActive = false) where T : UnityEngine.Object
		{
			szBundleName = GetBundleName(szBundleName);
			return SingletonMonoBehaviour<AssetBundleManager>.Instance.CoLoadAsset<T>(szAssetName, szBundleName, callback, bLoadAsync, bActive);
		}

		/// <summary>
		/// Splits on '/', so "UI/Menu/Button" becomes leaf "Button" and path "UI/Menu". A name with
		/// no slash gives an empty path.
		/// </summary>
		public static GameObject GetGameObject(string szAssetName, string szBundleName)
		{
			string[] sz = szAssetName.Split(DELIMITERS);
			string szLeaf = sz[sz.Length - 1];
			string szPath = string.Join("/", sz, 0, sz.Length - 1);
			return SingletonMonoBehaviour<AssetBundleManager>.Instance.GetGameObject(szLeaf, szPath);
		}

		//AB用
		public static bool FileEixst(string szBundleName)
		{
			string path = System.IO.Path.Combine(Application.streamingAssetsPath + "/PC/AssetBundles/", szBundleName);

			return File.Exists(path);    //パスが存在していたら真
		}

		/// <summary>
		/// Returns null, not an empty array, when the folder is missing. The search pattern is "*"
		/// plus szExt, so the default ".*" searches "*.*", and an empty szCheckPath searches the
		/// base folder itself.
		/// </summary>
		public static string[] GetAssetBundleFiles(string szCheckPath = "", string szExt = ".*", SearchOption searchOption = SearchOption.AllDirectories)
		{
			string checkPath = Application.streamingAssetsPath + "/PC/AssetBundles/";
			checkPath = System.IO.Path.Combine(checkPath, szCheckPath);
			if (System.IO.Directory.Exists(checkPath))
			{
				//ファイル名を取得して
				string[] files = Directory.GetFiles(checkPath, "*" + szExt, searchOption);

				return files;
			}
			else
			{
				return null;
			}

		}

		// ファイル名取得の際のデリミタ
		static readonly char[] DELIMITERS = { '/' };
	}

}
