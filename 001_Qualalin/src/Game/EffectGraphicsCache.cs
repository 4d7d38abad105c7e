/*
 * Keeps up to eight instantiated effect graphics under cacheTransform, loaded from asset bundles
 * in Data/EffectGraphics and kept in least-recently-used order. Start records the lowercase file
 * names of every bundle found there, so AssetBundleFileIsExist can answer without loading
 * anything. CoLoad either loads and instantiates a missing entry or moves an existing one to the
 * newest place in cacheNameList, and then drops the oldest entry when the count passes the limit.
 * GetGameObject finds an instance by its GameObject name, and Clear destroys all instances and
 * unloads their bundles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Qualalin.Util;

namespace Qualalin.Game
{
    /// <summary>
    /// エフェクトグラフィック用キャッシュ.
    /// </summary>
    public class EffectGraphicsCache : MonoBehaviour
    {
        /// <summary>キャッシュ最大数</summary>
        private const int CACHE_MAX = 8;

        private readonly string ASSETBUNDLE_PATH = "Data/EffectGraphics";
        private readonly string ASSETBUNDLE_EXT = ".unity3d";

        [SerializeField] private List<string> assetBundleFiles;
        [SerializeField] private Transform cacheTransform;
        /// <summary>
        /// Recency order: index 0 is the least recently loaded or requested name, and the last
        /// index is the newest.
        /// </summary>
        [SerializeField] private List<string> cacheNameList;
        /// <summary>
        /// Instances are matched by GameObject name, which CoLoad sets to the loaded asset's name.
        /// </summary>
        [SerializeField] private List<GameObject> cache;

        /// <summary>
        /// Example: "fx01" gives "Data/EffectGraphics/fx01.unity3d".
        /// </summary>
        private string GetAssetBundlePath(string szFileName)
        {
            return ASSETBUNDLE_PATH + "/" + szFileName + ASSETBUNDLE_EXT;
        }

        /// <summary>
        /// 生成.
        /// </summary>
        private void Start()
        {
            cacheNameList = new List<string>();
            cache = new List<GameObject>();

            assetBundleFiles = new List<string>();
            string[] filepaths = Qualalin.Util.LoadUtil.GetAssetBundleFiles(ASSETBUNDLE_PATH, ASSETBUNDLE_EXT, System.IO.SearchOption.AllDirectories);
            if (filepaths != null)
            {
                for (int i = 0, iMax = filepaths.Length; i < iMax; ++i)
                {
                    // Names are stored lowercased and with their extension, which is the same form
                    // AssetBundleFileIsExist builds when it checks a name.
                    assetBundleFiles.Add(System.IO.Path.GetFileName(filepaths[i]).ToLower());
                }
            }
        }

        /// <summary>
        /// キャッシュクリア.
        /// </summary>
        public void Clear(bool bUnload = false)
        {
            int iMax = cache.Count;
            for (int i = 0; i < iMax; ++i)
            {
                string szName = cache[i].name;
                // The bundle to unload is found from each instance's GameObject name.
                Qualalin.Util.LoadUtil.Unload(GetAssetBundlePath(szName), AssetBundles.AssetBundleManager.FindType.Starts, "EffectGraphics." + szName + " の削除");
                GameObject.Destroy(cache[i]);
                cache[i] = null;
            }
            cacheNameList.Clear();
            cache.Clear();

            if (bUnload)
            {
                // Done only on request, since Resources.UnloadUnusedAssets scans all loaded
                // assets.
                Resources.UnloadUnusedAssets();
            }
        }

        public bool AssetBundleFileIsExist(string szFileName)
        {
            return this.assetBundleFiles.Contains(szFileName.ToLower() + ASSETBUNDLE_EXT);
        }

        /// <summary>
        /// キャッシュ存在確認.
        /// </summary>
        public bool Exist(string szFileName)
        {
            // Checks the recency list, which only gets a name after its instance was created.
            if (cacheNameList.Contains(szFileName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// オブジェクト取得.
        /// </summary>
        public UnityEngine.UI.Image GetGameObject(string szFileName)
        {
            GameObject go = cache.Find(x => x.name == szFileName);

            if (go != null)
            {
                return go.GetComponent<UnityEngine.UI.Image>();
            }

            return null;
        }

        /// <summary>
        /// キャッシュがなければ読み込み/あれば最優先化.
        /// </summary>
        public IEnumerator CoLoad(string szFileName)
        {
            string bundlename = GetAssetBundlePath(szFileName);
            string prefabname = szFileName;

            // On a miss the bundle is loaded first and then the prefab inside it. The callback
            // instantiates the prefab and sets it active or inactive as bActive says.
            if (!cacheNameList.Contains(prefabname))
            {
                GameObject go = null;
                yield return LoadUtil.CoLoad(bundlename);
                yield return LoadUtil.CoLoadAsset<GameObject>(prefabname, bundlename, (GameObject srcobj, string assetname, bool bActive) =>
                {
                    if (srcobj != null)
                    {
                        go = GameObject.Instantiate(srcobj, cacheTransform);
                        go.name = assetname;
                        go.SetActive(bActive);
                    }
                    else
                    {
                        go = null;
                    }
                });

                // A failed asset load adds nothing, but the size check below still runs.
                if (go != null)
                {
                    cache.Add(go);
                    cacheNameList.Add(szFileName);
                }
            }
            else
            {
                // On a hit the name is moved to the end, which marks it as the newest.
                cacheNameList.Remove(szFileName);
                cacheNameList.Add(szFileName);
            }

            // Evicts at most one entry, after a ninth has been added, so the cache settles back at
            // eight. The oldest name at index 0 is removed, its instance is destroyed and its
            // bundle is unloaded.
            if (cache.Count > CACHE_MAX)
            {
                string szDel = cacheNameList[0];
                cacheNameList.RemoveAt(0);
                GameObject go = cache.Find(x => x.name == szDel);
                cache.Remove(go);
                GameObject.Destroy(go);

                Qualalin.Util.LoadUtil.Unload(GetAssetBundlePath(szDel), AssetBundles.AssetBundleManager.FindType.Starts, "EffectGraphicsの削除");
            }
        }
    }
}
