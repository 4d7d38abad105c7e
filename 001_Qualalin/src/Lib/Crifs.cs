/*
 * Binds CPK archives of textures and scenario scripts through a CrifsBind and loads single files
 * from them into buffers for callers to read. Awake allocates one unmanaged buffer per BindType.
 * Start waits until QualalinLib reports Started, creates one binder per BindType, binds the first
 * six BindIndx archives as textures from a folder named after the screen size and the rest as
 * scripts, then sets started. CoLoadAsync reads a file through the binder for its type: texture
 * bytes go into the unmanaged buffer with their trailing 80 bytes parsed into texInfo, and script
 * bytes are XOR-decrypted into scriptJson. Callers then check LoadCompleted and read GetIntPtr,
 * texInfo or scriptJson, all of which later loads overwrite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

namespace Qualalin.Lib {
    /// <summary>
    /// 
    /// 素材読み込み用
    /// 
    /// </summary>
    public class Crifs : MonoBehaviour {

        /// <summary>
        /// 8 MiB (8,388,608 bytes); a texture file larger than this does not fit the unmanaged
        /// buffer that Marshal.Copy fills in CoLoadAsync.
        /// </summary>
        private const int TEXTURE_LOAD_MAX_SIZE = 1024 * 1024 * 8;  // キージュアル768x1024 + 80bytes以上に耐えられるサイズ
        /// <summary>
        /// 1 MiB; it sizes the scripts buffer allocated in Awake and is the third argument to
        /// LoadFile for both types.
        /// </summary>
        private const int SCRIPTS_LOAD_MAX_SIZE = 1024 * 1024 * 1;  // シナリオファイルの容量はmax 700KBと聞いたので

        /// <summary>
        /// Order matters: Start binds ordinals 0-5 as textures and 6 onward as scripts, and each
        /// name lowercased plus .cpk is the archive file, e.g. TexBG becomes texbg.cpk.
        /// </summary>
        public enum BindIndx {
            TexBG,
            TexEG,
            TexBU,
            TexSP,
            TexFC,
            TexMG,
            Scrpt,
        }

        /// <summary>
        /// Each ordinal indexes both the binder list and loadInfo, so Awake must add buffers in
        /// this same order.
        /// </summary>
        public enum BindType {
            Texture,            // CGファイル(*.dds)
            Scripts,            // シナリオファイル(*.json)
        };

        [Serializable]
        public class TexInfo {

            public enum ScrollType {
                None,
                Vertical,   //　縦スクロール
                Horizone,   //　横スクロール
                Both,       //　両方
            }

            [Serializable]
            public struct ScrollInfo {
                public ScrollType type;     //　スクロールタイプ
                public float x;             //　座標x
                public float y;             //　座標y
                public float w;             //　幅
                public float h;             //　高さ
                public float xMax;          //　スクロール距離最大
                public float yMax;          //　スクロール距離最大
                public float xRatio;        //　スクロール割合(0~1)
                public float yRatio;        //　スクロール割合(0~1)

                public void Clear() {
                    type = ScrollType.None;
                    x = y = w = h = xMax = yMax = xRatio = yRatio = 0f;
                }
                public void Copy(ScrollInfo srcInfo) {
                    type = srcInfo.type;
                    x = srcInfo.x;
                    y = srcInfo.y;
                    w = srcInfo.w;
                    h = srcInfo.h;
                    xMax = srcInfo.xMax;
                    yMax = srcInfo.yMax;
                    xRatio = srcInfo.xRatio;
                    yRatio = srcInfo.yRatio;
                }
            }

            /// <summary>
            /// Raw copy of the last BUFF_SIZE bytes of a texture file, decoded by SetValue.
            /// </summary>
            public byte[] bytes = new byte[80];
            public const int BUFF_SIZE = 80;
            public int width;
            public int height;
            public int fsize1;
            public TextureFormat format;
            public int param0;
            public int param1;
            public int param2;
            public int param3;
            public int param4;
            public int param5;
            public int param6;
            public int param7;
            public int param8;
            public int param9;
            public int fsize2;
            public ScrollInfo scrollinfo;

            public void Clear() {
                width = 0;
                height = 0;
                fsize1 = 0;
                format = 0;
                param0 = 0;
                param1 = 0;
                param2 = 0;
                param3 = 0;
                param4 = 0;
                param5 = 0;
                param6 = 0;
                param7 = 0;
                param8 = 0;
                param9 = 0;
                fsize2 = 0;
                scrollinfo.Clear();
            }

            /// <summary>
            /// Copies the parsed fields only; the raw bytes array is not copied.
            /// </summary>
            public void Copy(TexInfo srcInfo) {
                width = srcInfo.width;
                height = srcInfo.height;
                fsize1 = srcInfo.fsize1;
                format = srcInfo.format;
                param0 = srcInfo.param0;
                param1 = srcInfo.param1;
                param2 = srcInfo.param2;
                param3 = srcInfo.param3;
                param4 = srcInfo.param4;
                param5 = srcInfo.param5;
                param6 = srcInfo.param6;
                param7 = srcInfo.param7;
                param8 = srcInfo.param8;
                param9 = srcInfo.param9;
                fsize2 = srcInfo.fsize2;
                scrollinfo.Copy(srcInfo.scrollinfo);
            }

            /// <summary>
            /// Reads the fields as 32-bit integers in platform byte order: 15 ints at offsets 0-56
            /// and a scroll flag at 64; bytes 60-63 and 68-79 are not read.
            /// </summary>
            public void SetValue() {
                width = BitConverter.ToInt32(bytes, 0);
                height = BitConverter.ToInt32(bytes, 4);
                fsize1 = BitConverter.ToInt32(bytes, 8);
                format = (TextureFormat)BitConverter.ToInt32(bytes, 12);
                param0 = BitConverter.ToInt32(bytes, 16);
                param1 = BitConverter.ToInt32(bytes, 20);
                param2 = BitConverter.ToInt32(bytes, 24);
                param3 = BitConverter.ToInt32(bytes, 28);
                param4 = BitConverter.ToInt32(bytes, 32);
                param5 = BitConverter.ToInt32(bytes, 36);
                param6 = BitConverter.ToInt32(bytes, 40);
                param7 = BitConverter.ToInt32(bytes, 44);
                param8 = BitConverter.ToInt32(bytes, 48);
                param9 = BitConverter.ToInt32(bytes, 52);
                fsize2 = BitConverter.ToInt32(bytes, 56);
                int scroll_flag = BitConverter.ToInt32(bytes, 64);
                // Flag 1 makes the image scroll inside a 1920x1080 view on each axis whose size
                // differs; any other flag gives a full, unscrolled view.
                if (scroll_flag == 1) {
                    //　解像度
                    int dst_width = 1920;
                    int dst_height = 1080;
                    // Any size mismatch, larger or smaller, enables scrolling on that axis.
                    bool isWScroll = dst_width != width;  //　x座標の自動スクロール
                    bool isHScroll = dst_height != height; //　y座標の自動スクロール
                    // w is the visible fraction of the width: an image 2560 wide gives w=0.75,
                    // xMax=0.25 and, at ratio 0.5, x=0.125.
                    if (isWScroll) {
                        scrollinfo.type = ScrollType.Horizone;
                        //　イメージの表示幅
                        scrollinfo.w = dst_width / (float)width;

                        //　スクロール距離最大 1.0 = 画像幅最大 0.75 = (1.0 - 0.25)
                        scrollinfo.xMax = (1.0f - scrollinfo.w);

                        //　スクロール割合
                        scrollinfo.xRatio = 0.5f;

                        //　x座標
                        scrollinfo.x = scrollinfo.xMax * scrollinfo.xRatio;
                    }
                    else {
                        //　零値を設定
                        scrollinfo.x = 0f;
                        scrollinfo.w = 1f;
                        scrollinfo.xMax = 0f;
                        scrollinfo.xRatio = 0.5f;
                    }
                    // type is overwritten here, so a vertical-only image ends as Vertical and a
                    // both-axes image is set to Both below; if neither axis differs, type keeps
                    // the None that Clear set before loading.
                    if (isHScroll) {
                        scrollinfo.type = ScrollType.Vertical;
                        //　イメージの表示高さ
                        scrollinfo.h = dst_height / (float)height;

                        //　スクロール距離最大 1.0 = 画像高さ最大 0.75 = (1.0 - 0.25)
                        scrollinfo.yMax = (1.0f - scrollinfo.h);

                        //　スクロール割合
                        scrollinfo.yRatio = 0.5f;

                        //　y座標
                        scrollinfo.y = scrollinfo.yMax * scrollinfo.yRatio;
                    }
                    else {
                        //　零値を設定
                        scrollinfo.y = 0f;
                        scrollinfo.h = 1f;
                        scrollinfo.yMax = 0f;
                        scrollinfo.yRatio = 0.5f;
                    }
                    if (isWScroll && isHScroll) {
                        scrollinfo.type = ScrollType.Both;
                    }
                }
                else {
                    scrollinfo.type = ScrollType.None;
                    scrollinfo.x = 0f;
                    scrollinfo.y = 0f;
                    scrollinfo.w = 1f;
                    scrollinfo.h = 1f;
                    scrollinfo.xMax = 0f;
                    scrollinfo.yMax = 0f;
                    scrollinfo.xRatio = 0.5f;
                    scrollinfo.yRatio = 0.5f;
                }
            }
        }

        /// <summary>
        /// One reusable load slot per BindType: the last requested name, its byte size, and an
        /// unmanaged buffer of iBufSize bytes that GetIntPtr hands out.
        /// </summary>
        public class LoadInfo {
            public string loadedName;
            public int loadedSize;
            public IntPtr bufptr = IntPtr.Zero;
            public LoadInfo(int iBufSize) {
                bufptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Byte)) * iBufSize);
                loadedName = "";
                loadedSize = 0;
            }
        }

        private List<LoadInfo> loadInfo;
        [SerializeField] private TexInfo texinfo;
        public TexInfo texInfo {
            get { return texinfo; }
            private set { texinfo = value; }
        }
        public String scriptJson { get; private set; }

        private bool isLoading;

        [SerializeField] private CrifsBind bind;

        /// <summary>
        /// Becomes true only after Start has bound every archive.
        /// </summary>
        public bool started { get; private set; }


        void Awake() {
            loadInfo = new List<LoadInfo>();
            loadInfo.Add(new LoadInfo(TEXTURE_LOAD_MAX_SIZE));
            loadInfo.Add(new LoadInfo(SCRIPTS_LOAD_MAX_SIZE));
            texinfo = new TexInfo();
            started = false;
        }

        /// <summary>
        /// Runs as a coroutine, so binding waits until QualalinLib reports Started; the bind count
        /// is the number of BindType names, giving one binder per type.
        /// </summary>
        IEnumerator Start() {
            while (!SingletonMonoBehaviour<QualalinLib>.Instance.Started) {
                yield return null;
            }
            this.bind = new CrifsBind((int)Enum.GetNames(typeof(BindType)).Length);
            yield return null;

            var platform_path = "";

            int texcnt = 6;     // CGファイル数
            int cpkcnt = (int)Enum.GetNames(typeof(BindIndx)).Length;
            // The screen size enum name with underscores removed becomes the texture folder; the
            // scripts loop below uses no folder.
            platform_path = SingletonMonoBehaviour<QualalinLib>.Instance.screenSize.ToString().Replace("_", "") + "/";
            for (int i = 0; i < texcnt; i++) {
                if (((BindIndx)(i)).ToString().IndexOf("AddCont") >= 0) continue; // AddCont を含むものを読み込まない
                // Each bind is awaited before the next starts, so priorities in CrifsBind rise in
                // BindIndx order.
                yield return CoBindCpk(BindType.Texture, platform_path + ((BindIndx)(i)).ToString(), i, false);
            }
            platform_path = "";
            for (int i = texcnt; i < cpkcnt; i++) {
                if (((BindIndx)(i)).ToString().IndexOf("AddCont") >= 0) continue; // AddCont を含むものを読み込まない
                yield return CoBindCpk(BindType.Scripts, platform_path + ((BindIndx)(i)).ToString(), i, false);
            }
            started = true;
        }


        /// <summary>
        /// 指定ファイルをCpkBind
        /// </summary>
        /// <param name="szFileName">バインドファイル名</param>
        public IEnumerator CoBindCpk(BindType eBindType, string szFileName, int iBindIndx, bool bAddCont) {
            string _szPath = "";
            szFileName = szFileName.ToLower() + ".cpk";
            // bAddCont picks the AddCont path lookup; otherwise the archive is taken from CRI's
            // streaming assets folder.
            if (bAddCont == true) {
                _szPath = InstanceMonoBehaviour<AddCont>.Instance.GetFullPath(szFileName);
            }
            else {
                _szPath = Path.Combine(CriWare.streamingAssetsPath, szFileName);
            }

            if (string.IsNullOrEmpty(_szPath) == false) {
                return _CoBindCpk(eBindType, _szPath, iBindIndx);
            }
            // An empty path yields null, which a yielding caller treats as a one-frame wait with
            // no bind.
            return null;
        }
        public IEnumerator _CoBindCpk(BindType eBindType, string szPath, int iBindIndx) {
            // The binder slot is chosen by eBindType's ordinal.
            yield return this.bind.CoBindCpk(this, (int)eBindType, szPath);
        }

        /// <summary>
        /// 指定ファイルをUnbind
        /// </summary>
        public void UnbindCpk(string szFileName) {
            this.bind.UnbindCpk(szFileName);
        }
        /// <summary>
        /// タイプ別をUnbind
        /// </summary>
        public void UnbindCpk(BindType eBindType) {
            string szKeyword = "";
            switch (eBindType) {
                case BindType.Texture:
                    // The prefixes match archive names built from BindIndx: tex catches texbg.cpk
                    // through texmg.cpk and scr catches scrpt.cpk.
                    szKeyword = "tex";
                    break;
                case BindType.Scripts:
                    szKeyword = "scr";
                    break;
                default:
                    return;
            }
            this.UnbindCpk(eBindType, szKeyword);
        }

        /// <summary>
        /// タイプ別をUnbind
        /// </summary>
        public void UnbindCpk(BindType eBindType, string szKeyword) {
            string keyword = szKeyword;
            // Matches are gathered into a separate list first because UnbindCpk removes entries
            // from BindInfo, which must not change while it is being walked.
            List<CrifsBind.CrifsBindInfo> info = this.bind.BindInfo.FindAll(
                delegate (CrifsBind.CrifsBindInfo x) {
                    return x.cpkName.StartsWith(keyword);
                });
            for (int i = 0; i < info.Count; i++) {
                this.bind.UnbindCpk(info[i].cpkName);
            }
        }


        /// <summary>
        /// Calls are dropped from builds without the DEBUG symbol; the body lists each bind's name,
        /// id and priority.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        void InspectorDebugLog() {
            var s = new StringBuilder();
            s.Append("\n");
            s.Append("----------------------------------- Crifs.BindInfo[" + this.bind.BindInfo.Count + "]\n");
            for (int i = 0; i < this.bind.BindInfo.Count; i++) {
                s.Append(this.bind.BindInfo[i].cpkName + "," + this.bind.BindInfo[i].bindId + "," + this.bind.BindInfo[i].priority + "\n");
            }
        }

        /// <summary>
        /// 
        /// ファイル索引操作
        /// 
        /// </summary>

        [Obsolete("CoLoadAsync()を使用してください", true)]
        public Coroutine LoadAsync(BindType eBindType, string szFileName) {
            // Marked obsolete as an error, so any call fails to compile.
            return null;
        }

        private object lockObject = new object();
        public IEnumerator CoLoadAsync(BindType eBindType, string szFileName) {
            lock (lockObject) {
                // The name is recorded and the size reset to 0 up front, so LoadCompleted reports
                // false for the whole load and after a failure.
                this.isLoading = true;
                loadInfo[(int)eBindType].loadedName = szFileName;
                loadInfo[(int)eBindType].loadedSize = 0;
                // texInfo is cleared on every load, scripts included, so a script load erases the
                // last texture's size and format.
                texinfo.Clear();
                // The third argument is the read unit size; it does not cap the file size.
                CriFsLoadFileRequest request = CriFsUtility.LoadFile(this.bind.Binder[(int)eBindType], szFileName, SCRIPTS_LOAD_MAX_SIZE);
                yield return request.WaitForDone(this);
                if (request.error == null) {
                    loadInfo[(int)eBindType].loadedSize = request.bytes.Length;
                    switch (eBindType) {
                        // The whole file goes to the unmanaged buffer and its last 80 bytes go to
                        // texinfo.bytes, so the file must be at least 80 and at most
                        // TEXTURE_LOAD_MAX_SIZE bytes.
                        case BindType.Texture: {
                                //　バッファにコピー
                                Marshal.Copy(request.bytes, 0, loadInfo[(int)BindType.Texture].bufptr, loadInfo[(int)eBindType].loadedSize);
                                //　CG情報をコピー
                                Array.Copy(request.bytes, (request.bytes.Length - TexInfo.BUFF_SIZE), texinfo.bytes, 0, texinfo.bytes.Length);
                                texinfo.SetValue();
                                break;
                            }
                        case BindType.Scripts: {
                                // The key string is fixed in the code, and the decrypted text
                                // replaces scriptJson.
                                scriptJson = Qualalin.Util.Crypt.Xor.DecryptStr(request.bytes, "hogehoge66");
                                break;
                            }
                    }
                    request.Dispose();
                }
                else {
                    // On failure only scriptJson is reset; the texture buffer keeps the previous
                    // contents, but loadedSize 0 makes LoadCompleted false.
                    switch (eBindType) {
                        case BindType.Scripts: {
                                scriptJson = "";
                                break;
                            }
                    }
                    request.Dispose();
                }
                this.isLoading = false;
            }
        }

        public bool LoadCompleted(BindType eBindType, string szFileName) {
            // Only the latest name per type is kept, so loading another file of the same type
            // makes this false for the earlier one; an empty file also reads as not loaded.
            if (loadInfo[(int)eBindType].loadedName == szFileName &&
                loadInfo[(int)eBindType].loadedSize != 0) {
                return true;
            }
            return false;
        }
        public IntPtr GetIntPtr(BindType eBindType) {
            // Values outside BindType give IntPtr.Zero instead of an index error; the returned
            // buffer is rewritten by each texture load.
            if (!Enum.IsDefined(typeof(BindType), eBindType)) {
                return IntPtr.Zero;
            }
            return loadInfo[(int)eBindType].bufptr;
        }
    }
}
