/*
 * Holds game-wide singleton state: system, global and note save data, the record device, loaded
 * game data and the save-layout settings. InitAwake builds the data objects; Start waits for the
 * audio player, sets base volumes and option defaults, then sets started. CoLoadGameData loads
 * asset bundles and instantiates the data prefabs under this object. Play time is a base value
 * plus the real time since a reference point, which is reset on a new game and on load. Names are
 * copied between gbal, the note playenv and rdev around saves and loads, and static helpers
 * convert objects to bytes and back with BinaryFormatter.
 */
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using NaughtyAttributes;
using Qualalin.Util;
using Qualalin.Lib;

using Qualalin.Adv2;
using Qualalin.Common;
using Qualalin.Switch;

namespace Qualalin.Game
{
    public class QualalinGame : SingletonMonoBehaviour<QualalinGame>
    {
        public string joyconValidName;
        public string joyconInputName;
        public const int SAVE_DATA_VERSION = 1;
        private            const int DEFAULT_FRAME_RATE = 30;

        public const float BGM_BASE_VOLUME = 0.7f;
        public const float ESE_BASE_VOLUME = 1.0f;
        public const float NSE_BASE_VOLUME = 1.0f;
        public const float SSE_BASE_VOLUME = 1.0f;
        public const float VOI_BASE_VOLUME = 1.0f;
        public const float MOV_BASE_VOLUME = 1.0f;

        /// <summary>
        /// Play time in seconds accumulated before lastRealPeriodTime; GetPlaytime adds the real
        /// time elapsed since then.
        /// </summary>
        private int basePlayTime;
        private float lastRealPeriodTime;

        public int defaultFrameRate = DEFAULT_FRAME_RATE;

        [SerializeField] private int systemSaveDataSize = 32768;
        [SerializeField] private int globalSaveDataMax = 100;     // セーブページの総数
        [SerializeField] private int gbalSaveDataMax = 100;     // セーブページの総数
        [SerializeField] private int quickSaveDataOfs   = 100;      // クイックセーブ用のインデックスオフセット
        [SerializeField] private int autoSaveDataOfs    = 110;      // オートセーブ用のインデックスオフセット
        [SerializeField] private int saveDataPageMax  = 10;     // セーブデータ切り替えページの最大
        [SerializeField] private int globalSaveDataSize = 8192; // セーブデータ内のゲーム変数の容量
        [SerializeField] private int saveNotesSize = 32768; // セーブデータ内のノートの容量

        public PrjSystemSaveData penv;    // playenv
        public PrjGlobalSaveData gbal;    // 全体データ
        public NoteData ndat;             // ノートデータ
        public PrjGlobalSaveData quickGbal;
        public SaveMain saveMain;

        public bool firstInitialize;
        public bool ciMgrCalled;

        public Process.Mode debugModeIndex;

        public string oldJoyconValidName = "";

        public Lucy lucy;
        public PrjRecordDevice rdev;
        public QualalinGameData gamedata;
        public AppGameData appGameData;
        public Languages languages;
        public SwitchNativeCall switchNativeCall;
        //
        //=========================================
        //		データベースエディトここから
        //=========================================
    #region データベースエディタ

        public int SystemSaveDataSize
        {
            get { return this.systemSaveDataSize; }
        }

        public int GlobalSaveDataMax
        {
            get { return this.globalSaveDataMax; }
        }

        public int GbalSaveDataMax
        {
            get { return this.gbalSaveDataMax; }
        }

        public int QuickSaveDataOfs
        {
            get { return this.quickSaveDataOfs; }
        }

        public int AutoSaveDataOfs
        {
            get { return this.autoSaveDataOfs; }
        }

        public int SaveDataPageMax
        {
            get { return this.saveDataPageMax; }
        }

        public int GlobalSaveDataSize
        {
            get { return this.globalSaveDataSize; }
        }

        public int SaveNotesSize
        {
            get { return this.saveNotesSize; }
        }

        //-------------------------------------
        // 初期化
        //-------------------------------------
        protected override void InitAwake()
        {
			penv = new PrjSystemSaveData();    // playenv
			gbal = new PrjGlobalSaveData();    // 全体データ	
		    ndat = new NoteData(globalSaveDataMax, 11, 80);             // ノートデータ
            saveMain = new SaveMain(systemSaveDataSize, globalSaveDataSize, globalSaveDataMax, saveNotesSize);
            rdev = new PrjRecordDevice();
            ciMgrCalled = false;
            // Cleared here and set only at the end of Start.
            started = false;
		}

		private IEnumerator Start()
        {
            // Base volumes are set only after the audio player reports started, so Start yields
            // frame by frame until then.
            while (!Lib.QualalinLib.Instance.adxcs.started) 
				yield return null;
			Lib.QualalinLib.Instance.adxcs.SetBaseVolume(Lib.AdxcsPlayer.Category.BGM, BGM_BASE_VOLUME);
			Lib.QualalinLib.Instance.adxcs.SetBaseVolume(Lib.AdxcsPlayer.Category.ESE, ESE_BASE_VOLUME);
			Lib.QualalinLib.Instance.adxcs.SetBaseVolume(Lib.AdxcsPlayer.Category.NSE, NSE_BASE_VOLUME);
			Lib.QualalinLib.Instance.adxcs.SetBaseVolume(Lib.AdxcsPlayer.Category.SSE, SSE_BASE_VOLUME);
			Lib.QualalinLib.Instance.adxcs.SetBaseVolume(Lib.AdxcsPlayer.Category.VOI, VOI_BASE_VOLUME);
			Lib.QualalinLib.Instance.mwsfd.SetBaseVolume(MOV_BASE_VOLUME);
            penv.options.SetDefaultVolume();
            penv.options.SetDefaultMessage();
            penv.options.SetDefaultSystem();
            penv.options.SetDefaultVoice();
            penv.options.SetDefaultControls();
            penv.BoundCheck();
            this.gbal.InitData();
            rdev.InitData();
            this.switchNativeCall.InitializeCopyright();
            started = true;
        }

        //---------------------------------------------
        // ゲームデータのアンロード
        //---------------------------------------------
        public bool UnloadGameData()
        {
            // Always succeeds, so the early exit in CoLoadGameData is not taken.
            return true;
        }
		//---------------------------------------------
		// ゲームデータの新規ロード
		//---------------------------------------------
		public IEnumerator CoLoadGameData(bool bAsync = false)
        {
            if (!UnloadGameData())
                yield break;

            yield return null;
			// The bundle is loaded first because both asset loads below read from the same path.
			yield return LoadUtil.CoLoad("data/qualalin/qualalin.unity3d", false, true);
			yield return LoadUtil.CoLoadAsset<GameObject>("QualalinGameData", "data/qualalin/qualalin.unity3d", (GameObject srcobj, string assetname, bool bActive) =>
            {
                // Each prefab is instantiated as a child of this object and its component is
                // cached; SystemVoice, for example, reads gamedata.svo.
                gamedata = SysUtility.ObjInstantiate(srcobj, gameObject).GetComponent<QualalinGameData>();
            }, bAsync);

            yield return LoadUtil.CoLoadAsset<GameObject>("AppGameData", "data/qualalin/qualalin.unity3d", (GameObject srcobj, string assetname, bool bActive) =>
            {
                appGameData = SysUtility.ObjInstantiate(srcobj, gameObject).GetComponent<AppGameData>();                
            },bAsync);
            
            yield return LoadUtil.CoLoad("data/advslash/advslash.unity3d", false, true);
        }

        //-------------------------
        // プレイ時間計算
        //-------------------------

        public int GetPlaytime()
		{
			// Example: basePlayTime 120 with 30.7 real seconds since lastRealPeriodTime gives 120
			// + 30 = 150, because the cast truncates the fraction.
			return basePlayTime + (int)(Time.realtimeSinceStartup - lastRealPeriodTime);
		}


        //-------------------------
        // ニューゲーム開始時の処理
        //-------------------------
        public void NewGameProcess(bool bSceneReplay = false)
        {	
			// Resetting the reference time together with basePlayTime 0 restarts play time at
			// zero.
			lastRealPeriodTime = Time.realtimeSinceStartup;

			basePlayTime = 0;
			this.gbal.InitData();
            Adv2Engine.BacklogInit();
            // A scene replay keeps the record device and the mode stack; a full new game clears
            // both.
            if (!bSceneReplay) {
                rdev.InitData();
                Process.Instance.ModeAndStackClear();
            }
        }

        public void PenvNameToRdev()
        {
            // The stored name is tab-separated and padded with trailing NULs, which are trimmed
            // before splitting; "A\tB\0\0" gives lname "A" and fname "B", and a name without a tab
            // leaves fname empty.
            var names = ndat.playenv.NameToString().TrimEnd('\0').Split('\t');
            rdev.lname = names[0];
            rdev.fname = names.Length >= 2 ? names[1]: "";
        }

        public void GbalNameToPenvAndRdev()
        {
            rdev.lname = gbal.note.lname;
            rdev.fname = gbal.note.fname;
            // Runs the opposite way to PenvNameToRdev: rdev takes the names from the note, and
            // playenv receives them as bytes.
            ndat.playenv.NameToByte(gbal.GetNames());
        }

        //-------------------------
        // セーブ前の処理
        //-------------------------
        public void SavePreprocess()
        {
            gbal.SavePreprocess();
            GbalNameToPenvAndRdev();
        }

        public void LoadPostprocess()
        {
            // Play time resumes from the value saved in the note, counted from now.
            basePlayTime = gbal.note.playtime;
            lastRealPeriodTime = Time.realtimeSinceStartup;

            // Clears the mode stack, scenario and menu before gbal's post-load processing runs.
            ReturnPostprocess();

            gbal.LoadPostprocess(0, 0);
            GbalNameToPenvAndRdev();
        }

        public void ReturnPostprocess()
        {
            Process.Instance.ModeAndStackClear();
            Adv2Engine.StopScenario();
            MainMenu.Instance.MenuStop();
            rdev.ReturnPostProcess();
        }
        #endregion
        //
        //=========================================
        //		データベースエディトここまで
        //=========================================

        //=========================================
        //    Xml/Binaryシリアライザここから
        //=========================================
        #region Xml/Binaryシリアライザ
        public void Serialize()
        {
            // Writes penv as UTF-8 XML to SystemSaveData.xml, overwriting any existing file.
            using (var fs = new StreamWriter("SystemSaveData.xml", false, Encoding.UTF8))
            {
                var xml = new XmlSerializer(typeof(SystemSaveData));
                xml.Serialize(fs, QualalinGame.Instance.penv);
            }
        }

        public void WriteBinary()
        {
            // FileMode.Create truncates an existing file; the bytes come from WriteBinaryData.
            using (var fs = new FileStream("SystemSaveData_save.bin", FileMode.Create, FileAccess.Write))
            {
                using (var bw = new BinaryWriter(fs))
                {
                    byte[] data;
                    WriteBinaryData(QualalinGame.Instance.penv, out data);
                    bw.Write(data);
                }
            }
        }

        public void ReadBinary()
        {
            using (var fs = new FileStream("SystemSaveData_load.bin", FileMode.Open, FileAccess.Read))
            {
                using (var br = new BinaryReader(fs))
                {
                    // Reads the whole file into memory; penv is replaced only if deserialization
                    // succeeds.
                    ReadBinaryData<PrjSystemSaveData>(br.ReadBytes((int)fs.Length), ref QualalinGame.Instance.penv);
                }
            }
        }

        /// <summary>
        /// Returns true once the object is serialized; exceptions from Serialize propagate, so it
        /// never returns false. BinaryFormatter requires the object graph to be marked
        /// serializable.
        /// </summary>
        public static bool WriteBinaryData(object ClassData, out byte[] ByteArray)
        {
            bool bRet = false;
            using (var ms = new MemoryStream())
            {
                var bf = new BinaryFormatter();
                bf.Serialize(ms, ClassData);
                ByteArray = ms.ToArray();
                ms.Close();
                bRet = true;
            }
            return bRet;
        }

        public static bool ReadBinaryData<T>(byte[] ByteArray, ref T ClassData)
        {
            bool bRet = false;
            // Returns false without deserializing when the first eight bytes are all zero; the
            // array must hold at least eight bytes for this read.
            if (System.BitConverter.ToInt64(ByteArray, 0) == 0L)
            {
                return false;
            }
            using (var ms = new MemoryStream(ByteArray))
            {
                var bf = new BinaryFormatter();
                try
                {
                    ClassData = (T)bf.Deserialize(ms);
                    bRet = true;
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                }
                ms.Close();
            }
            return bRet;
        }
        #endregion
        //=========================================
        //    Xml/Binaryシリアライザここまで
        //=========================================
    }
}
