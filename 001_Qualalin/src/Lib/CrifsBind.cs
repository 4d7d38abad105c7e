/*
 * Keeps one CriFsBinder and one priority counter per index, binds CPK files to them and records
 * each success so the binding can later be found or unbound by file name. CoBindCpk skips empty
 * paths, names already recorded and full paths to files that do not exist. It then binds, gives
 * the archive the index's current priority and raises that counter by one. Names are compared
 * lowercased with a .cpk extension through GetCpkName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Qualalin.Lib {

    [Serializable]
    public class CrifsBind {
        [Serializable]
        public struct CrifsBindInfo {
            public string cpkName;
            public int bindType;
            public uint bindId;
            public int priority;
        }

        [SerializeField]
        private List<CriFsBinder> binder;
        public List<CriFsBinder> Binder { get { return binder; } }

        [SerializeField]
        private List<CrifsBindInfo> bindInfo;
        public List<CrifsBindInfo> BindInfo { get { return bindInfo; } }

        /// <summary>
        /// Next priority to give an archive on each binder; successive binds on one index get 0, 1,
        /// 2 and so on.
        /// </summary>
        [SerializeField]
        private List<int> bindPriority;
        public CrifsBind(int iCount) {
            binder = new List<CriFsBinder>();
            bindInfo = new List<CrifsBindInfo>();
            bindPriority = new List<int>();
            for (int i = 0; i < iCount; i++) {
                binder.Add(new CriFsBinder());
                bindPriority.Add(0);
            }
        }

        /// <summary>
        /// 小文字与え拡張子子がなければ付与
        /// </summary>
        public string GetCpkName(string szFileName) {
            szFileName = szFileName.ToLower();
            // Lowercases and appends .cpk only when it is absent: TexBG and texbg.cpk both give
            // texbg.cpk.
            if (szFileName.EndsWith(".cpk") == false) szFileName += ".cpk";
            return szFileName;
        }

        /// <summary>
        /// Bind済みチェック
        /// </summary>
        public bool Exist(string szFileName) {
            CrifsBindInfo _bi;
            return this.GetBindInfo(szFileName, out _bi);
        }
        /// <summary>
        /// Bind情報の取得 
        /// </summary>
        public bool GetBindInfo(string szFileName, out CrifsBindInfo info) {
            szFileName = GetCpkName(szFileName);
            // Find returns a default struct with a null name when nothing matches, so the name
            // comparison doubles as the found flag.
            info = this.bindInfo.Find(
                delegate (CrifsBindInfo x) {
                    return x.cpkName == szFileName;
                });
            return (info.cpkName == szFileName);
        }
        /// <summary>
        /// プライオリティ取得
        /// </summary>
        public int GetPriority(int iIndex) {
            // Returns -1 for an index that has no binder.
            if (iIndex < 0 || iIndex >= this.bindPriority.Count) return -1;
            return this.bindPriority[iIndex];
        }

        public IEnumerator CoBindCpk(MonoBehaviour monoBehaviour, int iIndex, string szPath) {
            string fname = Path.GetFileName(szPath);
            // 引数チェック
            if (string.IsNullOrEmpty(szPath) || string.IsNullOrEmpty(fname)) {
                yield break;
            }
            // 既存でBind済みかのチェック
            if (this.Exist(fname)) {
                yield break;
            }
            // ファイルがなければ抜ける
            //
            // staticAssetsPath...jarファイルが存在するフォルダパスが返却される
            //                    例）[Android] jar:file:///storage/emulated/0/Android/obb/completion-0_com.developerCompany.productname-1.apk!
            //                    例）[Android] file:///storage/emulated/0/Android/data/com.developerCompany.productname/files
            //                    例）[iOS]     file:///var/mobile/containers/Data/Application/<guid number>
            // persistentPath...所定の保存領域のフォルダパスが返却される
            //　　　　　　　　　 例）[Android] /data/app/<アプリ名固有のID>/files
            //　　　　　　　　　 例）[iOS]     file:///var/mobile/containers/Data/Application/<guid number>/Library/NoCloud
            bool isFullPath = true;
            // A bare file name has no directory and skips the existence check.
            if (string.IsNullOrEmpty(Path.GetDirectoryName(szPath))) {
                isFullPath = false;
            }
            if (isFullPath == true && File.Exists(szPath) == false) {
                yield break;
            }
            // BINDの実行
            var request = CriFsUtility.BindCpk(this.binder[iIndex], null, szPath);
            yield return request.WaitForDone(monoBehaviour);
            if (request.error == null) {
                // The stored name is the file name alone, so two paths with the same file name
                // count as one binding.
                CriFsBinder.SetPriority(request.bindId, this.bindPriority[iIndex]);
                var _bi = new CrifsBindInfo();
                _bi.cpkName = GetCpkName(fname); // Unbind時のタグ名
                _bi.bindType = iIndex; // テクスチャか、シナリオか
                _bi.bindId = request.bindId; // UnbindID格納
                _bi.priority = this.bindPriority[iIndex];
                this.bindInfo.Add(_bi);
                // 優先度を累積 
                this.bindPriority[iIndex] += 1;
            }
            else {
                // A failed request that still received an id has that id released.
                if (request.bindId > 0) CriFsBinder.Unbind(request.bindId);
            }
            yield return null;
        }



        /// <summary>
        /// 指定ファイルをUnbind
        /// </summary>
        public void UnbindCpk(string szFileName) {
            CrifsBindInfo _bi;
            // Remove matches by struct field equality and deletes the first record equal to the
            // one found.
            if (this.GetBindInfo(szFileName, out _bi)) {
                CriFsBinder.Unbind(_bi.bindId);
                this.bindInfo.Remove(_bi);
            }
        }
    }





}
