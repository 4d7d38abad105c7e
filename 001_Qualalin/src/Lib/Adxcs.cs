/*
 * Manages CRI ADX audio for a Unity scene. It binds sound and voice CPK archives, registers the
 * ACF and cue sheets found in them, keeps per-kind lists of cue names and IDs, and drives one
 * CriAtomSource-backed player per source type. Start waits for the library and the CRI file
 * system, binds the base sound and voice archives, builds the players, and only then raises
 * started. Binding runs CoBindCpk → _CoBindCpk → AddCueSheet → CueSheetInfo.SetInfoList. UnbindCpk
 * reverses it by dropping cues and cue sheets and recounting each player's DataMax through
 * SetInfo. Volume is a clamped base per category times a play factor, pushed to every player of
 * that category.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Qualalin.Lib {
	/// <summary>
	/// MonoBehaviour that owns all players and cue data. Other code reaches it as
	/// QualalinLib.Instance.adxcs, as Source._Play does.
	/// </summary>
	public class Adxcs : MonoBehaviour {
		//--------------------------
		#region 変数宣言
		/// <summary>ソースタイプ種類数</summary>
		private int SourceTypeMax = System.Enum.GetNames(typeof(AdxcsPlayer.SourceType)).Length;
		/// <summary>カテゴリタイプ種類数</summary>
		private int CategoryMax = System.Enum.GetNames(typeof(AdxcsPlayer.Category)).Length;
		/// <summary>音声CPKファイル名</summary>
		private string afcCpkFileName = "";
		/// <summary>SEのキュー名前をListに格納するためのクラス</summary>
		[System.Serializable]
		public class CueSheetInfo {
			/// <summary>
			/// One loaded cue sheet: the ACB file name inside the archive, the CPK it came from
			/// (UnbindCpk matches on this), the CRI cue sheet, a snapshot of its cues, and the
			/// priority handed over from the binder.
			/// </summary>
			public string acbFile;
			public string cpkFile;
			public CriAtomCueSheet cueSheet;
			public CueInfo[] cueinfo;
			public int priority;

			/// <summary>
			/// キューシートの名前と登録した順を入れておく
			/// </summary>
			/// <param name="szAcbFile">Sz acb file.ファイル名</param>
			/// <param name="cueSheet">Cue sheet.</param>
			/// <param name="iPriority">I priority.</param>
			public CueSheetInfo(string szAcbFile, string szCpkFile, CriAtomCueSheet cueSheet, int iPriority) {
				acbFile = szAcbFile;
				cpkFile = szCpkFile;
				this.cueSheet = cueSheet;
				this.cueinfo = null;
				priority = iPriority;
			}

			/// <summary>
			/// Gets the Acb file.
			/// </summary>
			/// <returns>The acb.</returns>
			public CriAtomExAcb GetAcb() {
				return cueSheet.acb;
			}

			/// <summary>
			/// キュー一覧を格納する
			/// </summary>
			/// <param name="infoList">Info list.</param>
			public void SetInfoList(ref List<CueInfo> infoList) {
				// Rebuilds the cueinfo snapshot from the ACB and merges it into the shared list
				// passed in. Each entry records this sheet's ACB file and priority, so lookups and
				// UnbindCpk can tell which sheet a cue came from.
				CriAtomEx.CueInfo[] info = cueSheet.acb.GetCueInfoList();
				cueinfo = new CueInfo[info.Length];

				// もし、キュー一覧リストが空だったら、キュー一覧のコピーを入れる
				// 先頭のキュー一覧を登録する時に上記状態になる
				if(infoList.Count == 0) {
					for(int i = 0; i < info.Length; i++) {
						cueinfo[i].acbFile = acbFile;
						cueinfo[i].name = info[i].name;
						cueinfo[i].userData = info[i].userData;
						cueinfo[i].id = info[i].id;
						cueinfo[i].pri = priority;
					}
					infoList.AddRange(cueinfo);
				}
				//List already has some information: need to check each cue info
				//against what we already have
				else {
					// Cues are gathered here and appended only after the loop, so they are not
					// compared with cues later in the same sheet.
					List<CueInfo> newCues = new List<CueInfo>();
					for(int i = 0; i < info.Length; i++) {
						cueinfo[i].acbFile = acbFile;
						cueinfo[i].name = info[i].name;
						cueinfo[i].userData = info[i].userData;
						cueinfo[i].id = info[i].id;
						cueinfo[i].pri = priority;

						// Merge rule by name. No match queues the cue for appending. Exactly one
						// match is replaced in place, so the newer sheet wins. Two or more matches
						// leave the list unchanged for that cue. E.g. existing [A,B] plus a sheet
						// [B,C] gives [A,B',C].
						List<CueInfo> results = infoList.FindAll(x => x.name == cueinfo[i].name);
						if(results.Count == 0) {
							//No entry with this name: add it
							newCues.Add(cueinfo[i]);
						}
						else if(results.Count == 1) {
							//Found an entry with this name: overwrite it
							int ind = infoList.IndexOf(results[0]);
							infoList[ind] = cueinfo[i];
						}
					}

					//Add any new cues
					if(newCues.Count > 0)
						infoList.AddRange(newCues);
				}
			}

			[System.Serializable]
			public struct CueInfo {
				public string acbFile;
				public string name;
				public string userData;
				public int id;
				public int pri;
			}
		}

		/// <summary>CriAtomSourceを使って再生するプレイヤー</summary>
		[System.Serializable]
		public class Source : AdxcsPlayer {
			/// <summary>
			/// The CriAtomSource this player drives. The constructor takes its CriAtomExPlayer as
			/// the player, so source settings and base-class calls act on the same playback.
			/// </summary>
			private CriAtomSource source;

			public Source(CriAtomSource source, AdxcsPlayer.SourceType eSourceType, AdxcsPlayer.Category eCategory, string szCueSheet, string szCategory, bool isAnalyzer, bool isVoicePool, int iPlaybackMax, int iDataMax, int iDataOfs)
				: base(eSourceType, eCategory, szCueSheet, isAnalyzer, isVoicePool, iPlaybackMax, iDataMax, iDataOfs) {
				player = source.player;
				this.source = source;
				this.source.cueSheet = cueSheet;
				isSource = true;
				this.source.use3dPositioning = false;

				// Both voice source types get category VOI, and NSE3D0 gets SSE; each gets an
				// envelope release time of 100.
				switch(srcType) {
					case AdxcsPlayer.SourceType.SVO:
					case AdxcsPlayer.SourceType.VOI:
						player.SetCategory("VOI");
						player.SetEnvelopeReleaseTime(100f);
						break;
					case AdxcsPlayer.SourceType.NSE3D0:
						player.SetCategory("SSE");
						player.SetEnvelopeReleaseTime(100f);
						break;
				}

				if(isAnalyzer)
					this.source.AttachToAnalyzer(analyzer);
				if(this.isVoicePool)
					player.SetVoicePoolIdentifier(standardVoicePool.identifier);
			}

			/// <summary>
			/// Returns false with a default playback when the cue has no ACB file, e.g. a default
			/// CueInfo from a failed GetCueInfo. Otherwise it finds the loaded sheet by that ACB
			/// file name through the shared instance, sets the cue by name and starts it.
			/// </summary>
			public override bool _Play(CueSheetInfo.CueInfo cueInfo, out CriAtomExPlayback playback) {
				// Volume is copied onto the source before each start.
				source.volume = volume;
				string acbfile = cueInfo.acbFile;
				if(string.IsNullOrEmpty(acbfile)) {
					playback = default(CriAtomExPlayback);
					return false;
				}

				CueSheetInfo sheetInfo = QualalinLib.Instance.adxcs.cueSheetInfo.Find(x => x.cueSheet.acbFile == acbfile);
				source.player.SetCue(sheetInfo.cueSheet.acb, cueInfo.name);
				playback = source.player.Start();
				return true;
			}

			/// <summary>
			/// Keeps the source's volume in step with the value the base class stores.
			/// </summary>
			public override void SetVolume(float fVolume) {
				base.SetVolume(fVolume);
				source.volume = GetVolume();
			}
		}

		/// <summary>再生に使うCriAtomSource</summary>
		[SerializeField]
		public List<CriAtomSource> atomSource;
		/// <summary>BGMアナライザーの有効無効</summary>
		public bool isBgmAnalyzer;
		/// <summary>VOIアナライザーの有効無効</summary>
		public bool isVoiAnalyzer;
		/// <summary>
		/// One player per source type. They are built in Start, so they are null until started is
		/// true.
		/// </summary>
		[SerializeField]
		private Source bgm;
		[SerializeField]
		private Source ese;
		[SerializeField]
		private Source nse;
		[SerializeField]
		private Source sse;
		[SerializeField]
		private Source svo;
		[SerializeField]
		private Source voi;
		[SerializeField]
		private Source nse3d0;
		[SerializeField]
		private Source sse3d0;
		/// <summary>ソースタイプ、カテゴリの基本音量</summary>
		private float[] baseVolume;
		/// <summary>ソースタイプ、カテゴリの現在再生音量</summary>
		private float[] playVolume;
		/// <summary>
		/// Same players indexed by SourceType. StopAll and SetVolume loop over every slot.
		/// </summary>
		[SerializeField]
		private AdxcsPlayer[] hn;

		public Source BGM { get { return bgm; } }
		public Source ESE { get { return ese; } }
		public Source NSE { get { return nse; } }
		public Source SSE { get { return sse; } }
		public Source SVO { get { return svo; } }
		public Source VOI { get { return voi; } }
		public Source SSE3D0 { get { return sse3d0; } }
		public Source NSE3D0 { get { return nse3d0; } }
		public AdxcsPlayer[] HN { get { return hn; } }
		/// <summary>
		/// Holds the ACB of the cue sheet registered under svo or voi by the latest system-voice or
		/// voice load.
		/// </summary>
		[SerializeField]
		private CriAtomExAcb voiAcb;  // SystemVoiceAcb格納用

		//Cue Names
		[SerializeField]
		private List<CueSheetInfo.CueInfo> sseCueInfos;
		/// <summary>
		/// Cue lists per sheet kind: sse sheets, snd sheets (BGM, ESE and NSE told apart by
		/// userData), svo and voi. SetInfoList merges into them and UnbindCpk removes from them by
		/// ACB file.
		/// </summary>
		[SerializeField]
		private List<CueSheetInfo.CueInfo> sndCueInfos;
		[SerializeField]
		private List<CueSheetInfo.CueInfo> svoCueInfos;
		[SerializeField]
		private List<CueSheetInfo.CueInfo> voiCueInfos;

		/// <summary>
		/// Per-category amount subtracted from a cue ID in GetIndx; filled in Start.
		/// </summary>
		[SerializeField]
		private int[] cueIdOffset;

		public bool started { get; private set; }
		[SerializeField]
		private List<CueSheetInfo> cueSheetInfo;
		/// <summary>
		/// Binder slots indexed by BindType; bind.Binder[(int)type] is the file system AddCueSheet
		/// reads from.
		/// </summary>
		[SerializeField]
		private CrifsBind bind;

		/// <summary>
		/// Sound CPKs are read from StreamingAssets/PC/, voice CPKs directly from StreamingAssets.
		/// </summary>
		private const string sndpath = "/PC/";
		private const string voipath = "/";

		//---------------------
		public enum BindIndx {
			/// <summary>
			/// Start binds one archive per name here: the lower-cased name plus .cpk is the file,
			/// and the part before any '_' picks the bind type.
			/// </summary>
			Sound,
			Voice,
		}

		/// <summary>
		/// Numeric values index bind slots and bind.Binder, and the lower-cased name is stripped
		/// from CPK names in AddCueSheet, so renaming or reordering changes both.
		/// </summary>
		public enum BindType {
			Sound,
			SysVo,
			Voice,
		}
		#endregion

		//--------------------------
		#region マネージャーによるキューシート初期化
		//マネージャーが直接、利用するキューシートのアセットを登録／解除しています。
		//
		void Awake() {
			//ソースタイプ、カテゴリの基本音量初期化
			baseVolume = new float[CategoryMax];
			// Lists and the binder are created here, before Start, because Start's binds reach
			// AddCueSheet, which reads bind and merges into these lists. baseVolume starts at
			// zero, so SetVolume yields silence for a category until SetBaseVolume is called.
			playVolume = new float[CategoryMax];
			sseCueInfos = new List<CueSheetInfo.CueInfo>();
			sndCueInfos = new List<CueSheetInfo.CueInfo>();
			svoCueInfos = new List<CueSheetInfo.CueInfo>();
			voiCueInfos = new List<CueSheetInfo.CueInfo>();
			cueSheetInfo = new List<CueSheetInfo>();
			bind = new CrifsBind(System.Enum.GetNames(typeof(BindType)).Length);
			started = false;
		}

		/// <summary>
		/// 起動
		/// </summary>
		/// <returns>The start.</returns>
		IEnumerator Start() {
			// Binding needs both the library and the CRI file system, so Start waits for each.
			while(!QualalinLib.Instance.Started)
				yield return null;
			while(!QualalinLib.Instance.crifs.started)
				yield return null;

			// Binds sound.cpk and voice.cpk with index 0; names containing AddCont are skipped.
			// Index 0 keeps the callback from calling SetInfo, which would dereference players not
			// built yet.
			for(int indx = 0; indx < System.Enum.GetNames(typeof(BindIndx)).Length; indx++) {
				string szIndx = ((BindIndx)indx).ToString();
				string szBindType = szIndx.Split('_')[0];
				if(szIndx.IndexOf("AddCont") < 0) {
					switch(szBindType) {
						case "Sound":
							yield return CoBindCpk(BindType.Sound, szIndx, 0, false);
							break;
						case "Voice":
							yield return CoBindCpk(BindType.Voice, szIndx, 0, false);
							break;
					}
				}
			}

			// ESE cue IDs start at 200 and NSE at 400 in the shared snd list. GetIndx subtracts
			// these, e.g. an ESE cue with id 205 gives index 5.
			cueIdOffset = new int[CategoryMax];
			cueIdOffset[(int)AdxcsPlayer.Category.BGM] = 0;
			cueIdOffset[(int)AdxcsPlayer.Category.ESE] = 200;
			cueIdOffset[(int)AdxcsPlayer.Category.NSE] = 400;
			cueIdOffset[(int)AdxcsPlayer.Category.SSE] = 0;
			cueIdOffset[(int)AdxcsPlayer.Category.SVO] = 0;
			cueIdOffset[(int)AdxcsPlayer.Category.VOI] = 0;

			// Sourceクラスのコンストラクターを呼ぶ
			bgm = new Source(atomSource[(int)AdxcsPlayer.SourceType.BGM], AdxcsPlayer.SourceType.BGM, AdxcsPlayer.Category.BGM, "snd", "BGM", isBgmAnalyzer, false, 1, 0, cueIdOffset[(int)AdxcsPlayer.Category.BGM]);
			// The 3D variants share category, cue sheet name and offset with their plain
			// counterparts. Only SSE allows 3 playbacks, and only BGM (when enabled), SVO and VOI
			// get analyzers.
			ese = new Source(atomSource[(int)AdxcsPlayer.SourceType.ESE], AdxcsPlayer.SourceType.ESE, AdxcsPlayer.Category.ESE, "snd", "ESE", false, false, 1, 0, cueIdOffset[(int)AdxcsPlayer.Category.ESE]);
			nse = new Source(atomSource[(int)AdxcsPlayer.SourceType.NSE], AdxcsPlayer.SourceType.NSE, AdxcsPlayer.Category.NSE, "snd", "NSE", false, false, 1, 0, cueIdOffset[(int)AdxcsPlayer.Category.NSE]);
			sse = new Source(atomSource[(int)AdxcsPlayer.SourceType.SSE], AdxcsPlayer.SourceType.SSE, AdxcsPlayer.Category.SSE, "sse", "SSE", false, false, 3, 0, cueIdOffset[(int)AdxcsPlayer.Category.SSE]);
			svo = new Source(atomSource[(int)AdxcsPlayer.SourceType.SVO], AdxcsPlayer.SourceType.SVO, AdxcsPlayer.Category.SVO, "svo", "SVO", true, false, 1, 0, cueIdOffset[(int)AdxcsPlayer.Category.SVO]);
			voi = new Source(atomSource[(int)AdxcsPlayer.SourceType.VOI], AdxcsPlayer.SourceType.VOI, AdxcsPlayer.Category.VOI, "voi", "VOI", true, false, 1, 0, cueIdOffset[(int)AdxcsPlayer.Category.VOI]);
			nse3d0 = new Source(atomSource[(int)AdxcsPlayer.SourceType.NSE3D0], AdxcsPlayer.SourceType.NSE3D0, AdxcsPlayer.Category.NSE, "snd", "NSE", false, false, 1, 0, cueIdOffset[(int)AdxcsPlayer.Category.NSE]);
			sse3d0 = new Source(atomSource[(int)AdxcsPlayer.SourceType.SSE3D0], AdxcsPlayer.SourceType.SSE3D0, AdxcsPlayer.Category.SSE, "sse", "SSE", false, false, 1, 0, cueIdOffset[(int)AdxcsPlayer.Category.SSE]);

			// DataMax can be filled only now that the players exist. SysVo is not recounted here.
			SetInfo(BindType.Sound);
			SetInfo(BindType.Voice);

			hn = new AdxcsPlayer[SourceTypeMax];
			hn[(int)AdxcsPlayer.SourceType.BGM] = BGM;
			hn[(int)AdxcsPlayer.SourceType.ESE] = ESE;
			hn[(int)AdxcsPlayer.SourceType.NSE] = NSE;
			hn[(int)AdxcsPlayer.SourceType.SSE] = SSE;
			hn[(int)AdxcsPlayer.SourceType.SVO] = SVO;
			hn[(int)AdxcsPlayer.SourceType.VOI] = VOI;
			hn[(int)AdxcsPlayer.SourceType.NSE3D0] = NSE3D0;
			hn[(int)AdxcsPlayer.SourceType.SSE3D0] = SSE3D0;

			// Bus setting and analyzer come after the players, and started is raised last, so a
			// true value means every player is set.
			CriAtom.AttachDspBusSetting("DspBusSetting_0");
			CriAtom.SetBusAnalyzer(true);

			started = true;
		}

		/// <summary>
		/// Recounts DataMax from the cue lists for one bind type. BGM, ESE and NSE count snd cues
		/// by userData; the 3D variants copy their plain counterpart. Runs after binds with a
		/// nonzero index and after every cue-sheet removal.
		/// </summary>
		private void SetInfo(BindType eBindType) {
			//バインド種別ごとに総数を取得し登録
			switch(eBindType) {
				case BindType.Sound:
					BGM.DataMax = sndCueInfos.FindAll(c => c.userData == "BGM").Count;
					ESE.DataMax = sndCueInfos.FindAll(c => c.userData == "ESE").Count;
					NSE.DataMax = sndCueInfos.FindAll(c => c.userData == "NSE").Count;
					SSE.DataMax = sseCueInfos.Count;
					NSE3D0.DataMax = NSE.DataMax;
					SSE3D0.DataMax = SSE.DataMax;
					break;
				case BindType.SysVo:
					SVO.DataMax = svoCueInfos.Count;
					break;
				case BindType.Voice:
					VOI.DataMax = voiCueInfos.Count;
					break;
			}
		}

		/// <summary>
		/// Registers what a just-bound CPK holds. It returns false only when the binder does not
		/// report the file as bound, and true otherwise even if nothing loaded. Stems are the CPK
		/// name without the bind type name and .cpk, e.g. sound.cpk gives "" and sound_ex.cpk gives
		/// "_ex".
		/// </summary>
		private bool AddCueSheet(BindType eBindType, string szFileName, int iPriority) {
			if(!bind.Exist(szFileName))
				return false;

			CriAtomCueSheet newSheet = null;
			CueSheetInfo csinfo;

			//システムボイス用のサーチ文字
			int iBindType = (int)eBindType;
			string szSrchW = szFileName.ToLower().Replace(eBindType.ToString().ToLower(), "").Replace(".cpk", "");
			string karaage = szSrchW;
			string ignorant = szSrchW;

			switch(eBindType) {
				case BindType.Sound:
					//サウンドキューシートリストからAcfとフェードデータを持つプレイヤーを選出
					//Acfに含まれるAcbバスのステータスはAudioSourceのVolumeの下限、BusSendLevelの上限となる

					// Load sound.acf
					if(karaage == "" && bind.Binder[iBindType].GetFileSize("sound" + karaage + ".acf") >= 0 && afcCpkFileName != "sound") {
						if(!string.IsNullOrEmpty(karaage))
							CriAtomEx.UnregisterAcf();
						// ACF1を登録
						afcCpkFileName = szFileName.ToLower();
						CriAtomEx.RegisterAcf(bind.Binder[iBindType], "sound" + karaage + ".acf");

					}
					// Load new sse
					if(ignorant == "" && bind.Binder[iBindType].GetFileSize("sse" + ignorant + ".acb") >= 0) {
						newSheet = CriAtom.AddCueSheet("sse", "sse" + ignorant + ".acb", "", bind.Binder[iBindType]);
						csinfo = new CueSheetInfo("sse" + ignorant + ".acb", szFileName, newSheet, iPriority);
						csinfo.SetInfoList(ref sseCueInfos);
						cueSheetInfo.Add(csinfo);
					}
					// Load new sound
					if(bind.Binder[iBindType].GetFileSize("snd" + szSrchW + ".acb") >= 0 &&
						bind.Binder[iBindType].GetFileSize("snd" + szSrchW + ".awb") >= 0) {
						newSheet = CriAtom.AddCueSheet("snd" + szSrchW, "snd" + szSrchW + ".acb", "snd" + szSrchW + ".awb", bind.Binder[iBindType]);
						csinfo = new CueSheetInfo("snd" + szSrchW + ".acb", szFileName, newSheet, iPriority);
						csinfo.SetInfoList(ref sndCueInfos);
						cueSheetInfo.Add(csinfo);
					}
					break;

				case BindType.SysVo:
					// System voice upper-cases the stem and turns VOI_ into _, e.g. voi_abc.cpk
					// gives voi_ABC.acb/.awb under cue sheet svo.
					szSrchW = szSrchW.ToUpper().Replace("VOI_", "_");
					// Load new svo
					if(bind.Binder[iBindType].GetFileSize("voi" + szSrchW + ".acb") >= 0 &&
						bind.Binder[iBindType].GetFileSize("voi" + szSrchW + ".awb") >= 0) {
						newSheet = CriAtom.AddCueSheet("svo", "voi" + szSrchW + ".acb", "voi" + szSrchW + ".awb", bind.Binder[iBindType]);
						voiAcb = CriAtom.GetCueSheet("svo").acb;
						csinfo = new CueSheetInfo("voi" + szSrchW + ".acb", szFileName, newSheet, iPriority);
						csinfo.SetInfoList(ref svoCueInfos);
						cueSheetInfo.Add(csinfo);
					}
					break;

				case BindType.Voice:
					// Load new voi
					if(bind.Binder[iBindType].GetFileSize("voi" + szSrchW + ".acb") >= 0 &&
						bind.Binder[iBindType].GetFileSize("voi" + szSrchW + ".awb") >= 0) {
						// Voice archives register under sheet name voi, e.g. voice.cpk gives stem
						// "" and loads voi.acb/.awb.
						newSheet = CriAtom.AddCueSheet("voi", "voi" + szSrchW + ".acb", "voi" + szSrchW + ".awb", bind.Binder[iBindType]);
						voiAcb = CriAtom.GetCueSheet("voi").acb;
						csinfo = new CueSheetInfo("voi" + szSrchW + ".acb", szFileName, newSheet, iPriority);

						csinfo.SetInfoList(ref voiCueInfos);
						cueSheetInfo.Add(csinfo);
					}
					break;
			}
			return true;
		}

		/// <summary>
		/// 音声・曲データcpkをバインドする
		/// 使用規約等の登録数確認の為、外部から利用するときはバインドcpkとバインドインデックスを指定すること
		/// </summary>
		/// <param name="eBindType">バインド種別スイッチ</param>
		/// <param name="szFileName">バインドするcpkファイル名</param>
		/// <param name="iBindIndx">バインドインデックス、基本0、追加cpkの場合は任意の値</param>
		public IEnumerator CoBindCpk(BindType eBindType, string szFileName, int iBindIndx, bool bAddCont) {
			// The name is lower-cased and given .cpk. Add-on content resolves its path through
			// AddCont and returns null when none is found, so nothing is bound. Otherwise the bind
			// type picks the folder, e.g. Sound and "sound" give StreamingAssets/PC/sound.cpk.
			string path = "";
			szFileName = szFileName.ToLower() + ".cpk";
			if(bAddCont) {
				path = AddCont.Instance.GetFullPath(szFileName, false);
				if(string.IsNullOrEmpty(path))
					return null;
			}
			else {
				switch(eBindType) {
					case BindType.Sound:
						path = CriWare.streamingAssetsPath + sndpath + szFileName;
						break;
					case BindType.SysVo:
						path = CriWare.streamingAssetsPath + voipath + szFileName;
						break;
					case BindType.Voice:
						path = CriWare.streamingAssetsPath + voipath + szFileName;
						break;
				}
			}
			// Extra archives (nonzero index) recount DataMax once loaded; Start's index-0 binds
			// skip it.
			return _CoBindCpk(eBindType, szFileName, path, () => {
				if(iBindIndx > 0)
					SetInfo(eBindType);
			});
		}

		private IEnumerator _CoBindCpk(BindType eBindType, string szFileName, string szPath, System.Action callback) {
			// Binds only when the slot's priority is not negative and the file is not bound yet.
			// That priority is stored on each cue sheet and cue, and the callback runs only when
			// AddCueSheet returns true.
			int pri1 = bind.GetPriority((int)eBindType);
			bool exist = bind.Exist(szFileName);
			if(pri1 > -1 && !exist) {
				yield return bind.CoBindCpk(this, (int)eBindType, szPath);
				if(AddCueSheet(eBindType, szFileName, pri1))
					if(callback != null)
						callback();
			}
		}

		public bool IsBindCpk(string szFileName) {
			// Unlike UnbindCpk, the name is not lower-cased first. Names not starting with voi_ or
			// sound get voi_ in front, e.g. abc becomes voi_abc.
			if(!szFileName.StartsWith("voi_") && !szFileName.StartsWith("sound"))
				szFileName = "voi_" + szFileName;
			return bind.Exist(szFileName);
		}

		/// <summary>
		/// 音声・曲データcpkアンバインド
		/// 利用終了時は使用数－１を、基本、楽曲cpkはシーンチェンジ、音声cpk（sound_default＿＊＊.cpk）はマネージャー責任とする
		/// </summary>
		/// <param name="szFileName"></param>
		public void UnbindCpk(string szFileName) {
			// The name is lower-cased, then gets voi_ only if it is not bound and lacks voi_ or
			// sound. Names the binder has no info for return with nothing changed.
			szFileName = szFileName.ToLower();
			if(!bind.Exist(szFileName) && !szFileName.StartsWith("voi_") && !szFileName.StartsWith("sound"))
				szFileName = "voi_" + szFileName;
			CrifsBind.CrifsBindInfo info;
			if(!bind.GetBindInfo(szFileName, out info))
				return;

			bind.UnbindCpk(szFileName);

			// 楽曲cpkでない場合はタイプ判定して適切なリストからキュー名を削除
			List<CueSheetInfo> csinfo = cueSheetInfo.FindAll(x => x.cpkFile == info.cpkName);
			for(int i = 0; i < csinfo.Count; i++) {
				string szCueSheet = csinfo[i].cueSheet.name;
				if(szCueSheet == "sse") {
					sseCueInfos.RemoveAll(x => x.acbFile == csinfo[i].acbFile);
				}
				else if(szCueSheet == "snd") {
					sndCueInfos.RemoveAll(x => x.acbFile == csinfo[i].acbFile);
				}
				else if(szCueSheet == "svo") {
					svoCueInfos.RemoveAll(x => x.acbFile == csinfo[i].acbFile);
				}
				else if(szCueSheet == "voi") {
					voiCueInfos.RemoveAll(x => x.acbFile == csinfo[i].acbFile);
				}
				else if(szCueSheet.StartsWith("snd")) // 楽曲のキューシートも削除対象
				{
					sndCueInfos.RemoveAll(x => x.acbFile == csinfo[i].acbFile);
				}

				// ソースからキューシートの登録を解除
				CriAtom.RemoveCueSheet(szCueSheet);
				cueSheetInfo.Remove(csinfo[i]);
				// DataMax is recounted for every bind type after each sheet, so no player keeps a
				// count that includes removed cues.
				SetInfo(BindType.Sound);
				SetInfo(BindType.SysVo);
				SetInfo(BindType.Voice);
			}
		}

		/// <summary>
		/// Unbinds the cpk.
		/// </summary>
		/// <param name="eBindType">Bind type.</param>
		public void UnbindCpk(BindType eBindType) {
			// FindAll returns a separate list, so the single-name overload can change
			// bind.BindInfo while this loop runs.
			List<CrifsBind.CrifsBindInfo> unbindList = bind.BindInfo.FindAll(x => x.bindType == (int)eBindType);
			for(int i = 0; i < unbindList.Count; i++)
				UnbindCpk(unbindList[i].cpkName);
		}

		/// <summary>
		/// Unbinds the cpk.
		/// </summary>
		/// <param name="eBindType">Bind type.</param>
		/// <param name="szKeyword">ファイル名のキーワード指定.</param>
		public void UnbindCpk(BindType eBindType, string szKeyword) {
			string keyword = szKeyword;
			// Matches any bound CPK whose name begins with the keyword.
			List<CrifsBind.CrifsBindInfo> unbindList = bind.BindInfo.FindAll(x => x.cpkName.StartsWith(keyword));
			for(int i = 0; i < unbindList.Count; i++)
				UnbindCpk(unbindList[i].cpkName);
		}
		#endregion

		#region インスペクタ
		[System.Diagnostics.Conditional("DEBUG")]
		void InspectorDebugLog() {

		}


		#endregion
		/// <summary>
		/// Gets the index.
		/// </summary>
		/// <returns>The index.</returns>
		/// <param name="eCategory">Category.</param>
		/// <param name="szCueName">Sz cue name.</param>
		public int GetIndx(AdxcsPlayer.Category eCategory, string szCueName) {
			// Returns the cue's ID minus its category offset, or -1 when no cue has that name or
			// the category is not handled. The name check detects a miss because Find yields a
			// default entry with a null name.
			CueSheetInfo.CueInfo infos;
			//同種（SE、音声）のキュー番号の重複を避けるためにカテゴリーごとにオフセットを持たせてる
			switch(eCategory) {
				case AdxcsPlayer.Category.BGM:
				case AdxcsPlayer.Category.ESE:
				case AdxcsPlayer.Category.NSE:
					infos = sndCueInfos.Find(n => n.name == szCueName);
					break;

				case AdxcsPlayer.Category.SSE:
					infos = sseCueInfos.Find(n => n.name == szCueName);
					break;

				case AdxcsPlayer.Category.SVO:
					infos = svoCueInfos.Find(n => n.name == szCueName);
					break;

				case AdxcsPlayer.Category.VOI:
					infos = voiCueInfos.Find(n => n.name == szCueName);
					break;

				default:
					return -1;
			}

			if(infos.name == szCueName)
				return infos.id - cueIdOffset[(int)eCategory];

			return -1;
		}

		/// <summary>
		/// Gets the name of the cue.
		/// </summary>
		/// <returns>The cue name.</returns>
		/// <param name="eCategory">Category.</param>
		/// <param name="iCueID">I cue I.</param>
		public string GetCueName(AdxcsPlayer.Category eCategory, int iCueID) {
			string szCueName = "";
			switch(eCategory) {
				case AdxcsPlayer.Category.BGM:
				case AdxcsPlayer.Category.ESE:
				case AdxcsPlayer.Category.NSE:
					// Matches raw IDs without removing cueIdOffset. A miss gives null, while an
					// unhandled category keeps the empty string.
					szCueName = sndCueInfos.Find(x => x.id == iCueID).name;
					break;

				case AdxcsPlayer.Category.SSE:
					szCueName = sseCueInfos.Find(x => x.id == iCueID).name;
					break;

				case AdxcsPlayer.Category.SVO:
					szCueName = svoCueInfos.Find(x => x.id == iCueID).name;
					break;

				case AdxcsPlayer.Category.VOI:
					szCueName = voiCueInfos.Find(x => x.id == iCueID).name;
					break;
			}

			return szCueName;
		}

		/// <summary>
		/// Gets the name of the cue by identifier.
		/// </summary>
		/// <returns>The cue name by identifier.</returns>
		/// <param name="eCategory">Category.</param>
		/// <param name="szAcbName">Sz cue name.</param>
		/// <param name="iCueID">I cue I.</param>
		public string GetCueNameById(AdxcsPlayer.Category eCategory, string szAcbName, int iCueID) {
			CueSheetInfo.CueInfo cue = new CueSheetInfo.CueInfo();
			List<CueSheetInfo.CueInfo> infos = null;

			switch(eCategory) {
				case AdxcsPlayer.Category.BGM:
				case AdxcsPlayer.Category.ESE:
				case AdxcsPlayer.Category.NSE:
					infos = sndCueInfos;
					break;

				case AdxcsPlayer.Category.SSE:
					infos = sseCueInfos;
					break;

				case AdxcsPlayer.Category.SVO:
					infos = svoCueInfos;
					break;

				case AdxcsPlayer.Category.VOI:
					infos = voiCueInfos;
					break;

			}

			if(infos != null) {
				// The ACB name narrows the search, since cues from different sheets in one list
				// can share an ID; a miss returns null.
				cue = infos.Find(x => x.acbFile == szAcbName && x.id == iCueID);
			}

			return cue.name;
		}

		public CueSheetInfo.CueInfo GetCueInfo(AdxcsPlayer.Category eCategory, string szCueName) {
			CueSheetInfo.CueInfo cue = new CueSheetInfo.CueInfo();
			List<CueSheetInfo.CueInfo> infos = null;

			switch(eCategory) {
				case AdxcsPlayer.Category.BGM:
				case AdxcsPlayer.Category.ESE:
				case AdxcsPlayer.Category.NSE:
					infos = sndCueInfos;
					break;

				case AdxcsPlayer.Category.SSE:
					infos = sseCueInfos;
					break;

				case AdxcsPlayer.Category.SVO:
					infos = svoCueInfos;
					break;

				case AdxcsPlayer.Category.VOI:
					infos = voiCueInfos;
					break;

			}

			if(infos != null) {
				// Takes the first cue with that name. On a miss or an unhandled category the
				// result is a default CueInfo whose null acbFile makes Source._Play return false.
				cue = infos.Find(x => x.name == szCueName);
			}

			return cue;
		}

		/// <summary>
		/// Stops all.
		/// </summary>
		/// <param name="ignoresReleaseTime">If set to <c>true</c> ignores release time.</param>
		public void StopAll(bool ignoresReleaseTime = false) {
			// Every hn slot is dereferenced, so this needs Start to have finished.
			for(int i = 0; i < SourceTypeMax; i++)
				hn[i].StopAll(ignoresReleaseTime);
		}

		/// <summary>
		/// Sets the base volume.
		/// </summary>
		/// <param name="eCategory">Category.</param>
		/// <param name="fVolume">F volume.</param>
		public void SetBaseVolume(AdxcsPlayer.Category eCategory, float fVolume) {
			// Undefined categories are ignored and the volume is clamped to 0..1, e.g. 1.3 becomes
			// 1. Setting VOI also sets SVO to the same value.
			if(!System.Enum.IsDefined(typeof(AdxcsPlayer.Category), eCategory))
				return;
			if(fVolume > 1.0f)
				fVolume = 1.0f;
			else if(fVolume < 0.0f)
				fVolume = 0.0f;

			baseVolume[(int)eCategory] = fVolume;
			if(eCategory == AdxcsPlayer.Category.VOI) SetBaseVolume(AdxcsPlayer.Category.SVO, fVolume);

		}

		public void SetVolume(AdxcsPlayer.Category eCategory, float fVolume) {

			if(!System.Enum.IsDefined(typeof(AdxcsPlayer.Category), eCategory))
				return;
			// Play volume is base times factor, e.g. base 0.8 and 0.5 give 0.4. It is stored even
			// when CRI is not enabled, and goes to every player in the category only when it is.
			// VOI passes the same factor on to SVO, which applies it to SVO's own base.
			playVolume[(int)eCategory] = baseVolume[(int)eCategory] * fVolume;

			//Don't actually set the volume unless Criware is activated/loaded
			if(!QualalinLib.Instance.criEnable)
				return;

			for(int i = 0; i < SourceTypeMax; i++)
				if(hn[i].GetCategory() == eCategory)
					hn[i].SetVolume(playVolume[(int)eCategory]);

			if(eCategory == AdxcsPlayer.Category.VOI) SetVolume(AdxcsPlayer.Category.SVO, fVolume);

		}

		/// <summary>
		/// Sets the volume.
		/// </summary>
		/// <param name="eCategory">Category.</param>
		/// <param name="iVolume">I volume.</param>
		public void SetVolume(AdxcsPlayer.Category eCategory, int iVolume) {
			// Percent form: 75 becomes 0.75.
			SetVolume(eCategory, (float)iVolume * 0.01f);
		}


	}
}
