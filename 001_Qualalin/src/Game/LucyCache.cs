/*
 * Caches decoded textures by image kind. The kind is the first two letters of the file name,
 * matched against the private Type enum, and each kind has its own limit in CACHE_MAX. CoLoad
 * reads raw data through the Crifs loader of the QualalinLib singleton, builds a Texture2D and
 * stores it with its own TexInfo. cacheNameList keeps the cached names from oldest to newest use,
 * and when a kind is full its oldest name is dropped. Dropped textures are only queued in
 * destroyTexList and are destroyed when FadeFinished runs, so they stay valid until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Lib;
using static Qualalin.Lib.Crifs;
using Qualalin.Util;

namespace Qualalin.Game
{
    public class LucyCache : MonoBehaviour
    {
        /// <summary>
        /// One cache entry: the texture and the size and format details it was built from.
        /// </summary>
        public struct TextureInfo
        {
            public Texture2D tex2d;
            public TexInfo info;
        }

        /// <summary>キャッシュ最大数</summary>
        private readonly int[] CACHE_MAX = { 16, 8, 8, 10, 16, 2 };

        enum Type
        {
            FC = 0,//フレーム.
            BG = 1,//背景.
            EG = 2,//エフェクト背景.
            BU = 3,//バスト.
            SP = 4,//立ち絵.
            MG = 5,//メッセージ.
        };
        /// <summary>
        /// The number of Type members, six, which sets how many dictionaries are created.
        /// </summary>
        private static int TypeMax = Enum.GetNames(typeof(Type)).Length;

        /// <summary>
        /// One dictionary per Type, stored at the Type's integer index and keyed by full file name.
        /// </summary>
        private List<Dictionary<string, TextureInfo>> cache;

        [SerializeField] private List<Texture2D> destroyTexList;
        /// <summary>
        /// Shared by all kinds; eviction scans it for the first name with the kind's prefix.
        /// </summary>
        [SerializeField] private List<string> cacheNameList;//読み込み済みリスト(更新時に最優先かどうかの判定用).
        [SerializeField] private List<string> destroyNameList;

        void Awake()
        {
            cache = new List<Dictionary<string, TextureInfo>>();
            for (int i = 0; i < TypeMax; ++i)
            {
                cache.Add(new Dictionary<string, TextureInfo>());
            }
            destroyTexList = new List<Texture2D>();
            cacheNameList = new List<string>();
            destroyNameList = new List<string>();
        }

        /// <summary>
        /// 全テクスチャ破棄.
        /// </summary>
        public void Clear()
        {
            // Empties the entry lists without destroying the Texture2D objects, and textures
            // already queued in destroyTexList stay queued.
            cacheNameList.Clear();

            for (int i = 0; i < TypeMax; ++i)
            {
                cache[i].Clear();
            }

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 指定したキー設定に前方一致するランのバス名称を取得.
        /// </summary>
        private void GetNameList(ref List<string> namelst, string szKey1, string szKey2)
        {
            int iNum = cacheNameList.Count;
            for (int i = 0; i < iNum; ++i)
            {
                // An empty szKey2 is ignored, so only szKey1 is matched.
                if (cacheNameList[i].StartsWith(szKey1) || (!string.IsNullOrEmpty(szKey2) && cacheNameList[i].StartsWith(szKey2)))
                {
                    namelst.Add(cacheNameList[i]);
                }
            }
        }

        /// <summary>
        /// タイプ別クリア.
        /// </summary>
        public void Clear(Lucy.Type eType)
        {
            List<string> lRemoveName = new List<string>();

            switch (eType)
            {
                // The three SP_ slots share one prefix, so clearing any of them drops every SP_
                // texture; FACE and LOG0 both clear FC_.
                case Lucy.Type.BACK: GetNameList(ref lRemoveName, "BG_", "EG_"); break;
                case Lucy.Type.BUST: GetNameList(ref lRemoveName, "BU_", ""); break;
                case Lucy.Type.SP_L: GetNameList(ref lRemoveName, "SP_", ""); break;
                case Lucy.Type.SP_R: GetNameList(ref lRemoveName, "SP_", ""); break;
                case Lucy.Type.SP_C: GetNameList(ref lRemoveName, "SP_", ""); break;
                case Lucy.Type.FACE: GetNameList(ref lRemoveName, "FC_", ""); break;
                case Lucy.Type.LOG0: GetNameList(ref lRemoveName, "FC_", ""); break;
                case Lucy.Type.MG_0: GetNameList(ref lRemoveName, "MG_", ""); break;
                case Lucy.Type.MG_1: GetNameList(ref lRemoveName, "MG_", ""); break;
            }

            int iNum = lRemoveName.Count;
            lRemoveName.Sort();
            for (int i = 0; i < iNum; ++i)
            {
                cacheNameList.Remove(lRemoveName[i]);
                int tmp;
                // The two-letter prefix selects the dictionary to remove from. The name leaves
                // cacheNameList whether or not the prefix parses.
                if (SysUtility.IntTryParse<Type>(lRemoveName[i].Substring(0, 2), out tmp))
                {
                    cache[tmp].Remove(lRemoveName[i]);
                }
            }

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 読み込み済みか.
        /// </summary>
        public bool Exist(string szFileName)
        {
            int tmp;
            // Substring(0, 2) throws ArgumentOutOfRangeException for names shorter than two
            // characters. An unknown prefix such as "XX" returns false.
            if (!SysUtility.IntTryParse<Type>(szFileName.Substring(0, 2), out tmp))
            {
                return false;
            }
            if (cache[tmp].ContainsKey(szFileName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 指定アートのテクスチャを取得.
        /// </summary>
        public Texture2D GetTexture(string szFileName)
        {
            int tmp;
            if (!SysUtility.IntTryParse<Type>(szFileName.Substring(0, 2), out tmp))
            {
                return null;
            }
            // Exist parses the prefix again and checks the same dictionary.
            if (Exist(szFileName))
            {
                return cache[tmp][szFileName].tex2d;
            }

            return null;
        }

        /// <summary>
        /// 指定アートのテクスチャ情報取得.
        /// </summary>
        public Qualalin.Lib.Crifs.TexInfo GetTexInfo(string szFileName)
        {
            int tmp;
            if (!SysUtility.IntTryParse<Type>(szFileName.Substring(0, 2), out tmp))
            {
                return null;
            }
            if (cache[tmp].ContainsKey(szFileName))
            {
                return cache[tmp][szFileName].info;
            }

            return null;
        }

        /// <summary>
        /// 指定アートを読み込む.
        /// </summary>
        public IEnumerator CoLoad(string szFileName)
        {
            // Example: "BG_001" parses "BG" to Type.BG, which is index 1 with a limit of 8.
            Type type;
            if (SysUtility.EnumTryParse<Type>(szFileName.Substring(0, 2), out type) == false)
            {
                yield break;
            }
            if (cache[(int)type].ContainsKey(szFileName) == false)
            {  //キャッシュに無ければ読み込み開始/上限ならば古い切り捨て

                // Waits for the asynchronous read. If LoadCompleted then reports false, the
                // coroutine ends and nothing is cached.
                yield return SingletonMonoBehaviour<QualalinLib>.Instance.crifs.CoLoadAsync(BindType.Texture, szFileName);

                if (SingletonMonoBehaviour<QualalinLib>.Instance.crifs.LoadCompleted(BindType.Texture, szFileName))
                {
                    // Width, height and format come from the loader's texInfo, and fsize1 bytes
                    // are copied from its texture pointer. No mipmaps are made, and Apply uploads
                    // the data.
                    Texture2D tex2d = new Texture2D(SingletonMonoBehaviour<QualalinLib>.Instance.crifs.texInfo.width, SingletonMonoBehaviour<QualalinLib>.Instance.crifs.texInfo.height, SingletonMonoBehaviour<QualalinLib>.Instance.crifs.texInfo.format, false);
                    tex2d.LoadRawTextureData(SingletonMonoBehaviour<QualalinLib>.Instance.crifs.GetIntPtr(BindType.Texture), SingletonMonoBehaviour<QualalinLib>.Instance.crifs.texInfo.fsize1);
                    tex2d.Apply();
                    tex2d.name = szFileName;

                    // When the kind is full, the first name in cacheNameList with this kind's
                    // prefix is its least recently used entry, because loads append names and hits
                    // move them to the end.
                    if (cache[(int)type].Count >= CACHE_MAX[(int)type])
                    {
                        string szCacheKey = "";
                        Texture2D texturebuf = null;
                        for (int i = 0; i < cacheNameList.Count; ++i)
                        {
                            if (cacheNameList[i].StartsWith(type.ToString()))
                            {
                                szCacheKey = cacheNameList[i];
                                break;
                            }
                        }
                        foreach (KeyValuePair<string, TextureInfo> pair in cache[(int)type])
                        {
                            if (pair.Key == szCacheKey)
                            {
                                texturebuf = pair.Value.tex2d;
                                break;
                            }
                        }
                        // The old texture is not destroyed here but queued for FadeFinished, so it
                        // stays usable until then.
                        destroyTexList.Add(texturebuf);
                        destroyNameList.Add(szCacheKey);

                        TextureInfo tifdel = cache[(int)type][szCacheKey];
                        tifdel.tex2d = null;
                        tifdel.info = null;
                        cache[(int)type][szCacheKey] = tifdel;
                        cache[(int)type].Remove(szCacheKey);
                        cacheNameList.Remove(szCacheKey);
                    }

                    TextureInfo ti;
                    ti.tex2d = tex2d;
                    ti.info = new TexInfo();
                    // Each entry gets its own TexInfo filled by Copy rather than referring to the
                    // loader's texInfo object.
                    ti.info.Copy(SingletonMonoBehaviour<QualalinLib>.Instance.crifs.texInfo);
                    cache[(int)type].Add(szFileName, ti);
                    cacheNameList.Add(szFileName);
                }
                else
                {
                    yield break;
                }
            }
            else if (cacheNameList.Contains(szFileName))
            {  //キャッシュに見つかったら最優先にする(バス解放用)
                cacheNameList.Remove(szFileName);
                cacheNameList.Add(szFileName);
            }
        }

        public void FadeFinished()
        {
            // Destroys every queued texture and then empties both queues; with nothing queued it
            // does nothing.
            for (int i = 0; i < destroyTexList.Count; ++i)
            {
                Texture2D texBuf = destroyTexList[i];
                destroyTexList[i] = null;
                Destroy(texBuf);
            }
            destroyTexList.Clear();
            destroyNameList.Clear();
        }
    }
}
