/*
 * Wraps a CRI ADX playback head for one sound source, adding cue lookup by index or name, clamped
 * volume, a one-shot DSP time-stretch ratio, optional 3D pan and level analysis. Play(int) turns
 * an offset index into a cue name through the shared QualalinLib adxcs lookup and hands it to
 * Play(string). Play(string) filters the name, asks the subclass's _Play to start the cue, and
 * records the returned playback both as the current one and in a ring of playback_max slots. Stop,
 * Pause, timing and status calls then act on that current playback, while StopAll walks the whole
 * ring. Nothing here plays until player is assigned and isSource is set true, and both
 * constructors leave isSource false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Lib {

    public abstract class AdxcsPlayer {

        /// <summary>
        /// The ordinal of each value enters the voice pool identifier (100 plus ordinal), so
        /// reordering these values changes pool ids; BGM and ESE also get the no-restart rule in
        /// Play(string).
        /// </summary>
        public enum SourceType {
            BGM,            // BGMソース
            ESE,            // ESEソース
            NSE,            // NSEソース
            SSE,            // SSEソース
            SVO,            // SVOソース
            VOI,            // VOIソース
            NSE3D0,         // NSE3D0ソース
            SSE3D0,         // SSE3D0ソース
        };

        /// <summary>
        /// Passed to the adxcs lookups in Play to pick which cue list an index or a name is
        /// resolved against; it holds only the six non-3D source kinds.
        /// </summary>
        public enum Category {
            BGM,            // BGMソース
            ESE,            // ESEソース
            NSE,            // NSEソース
            SSE,            // SSEソース
            SVO,            // SVOソース
            VOI,            // VOIソース
        }

        [SerializeField] private int dataMax = 0;       // データの最大数
        /// <summary>
        /// Added to every index passed to Play(int), e.g. offset 100 and index 5 look up entry 105.
        /// </summary>
        [SerializeField] private int dataOfs = 0;       // データインデックスのオフセット値
        /// <summary>
        /// Kept in 0..1 by SetVolume; Play(string) refuses to start any cue while volume times 100
        /// truncates to 0, e.g. 0.009 gives 0.9 and then 0.
        /// </summary>
        public float volume = 1f;                       // ボリューム

        protected CriAtomExPlayer player = null;        // 再生ヘッド
        protected SourceType srcType;                   // ソースタイプ
        protected Category category;                    // カテゴリー
        /// <summary>
        /// Gate for Play, Stop, StopAll, Pause, IsPaused, GetTime, GetStatus(int) and
        /// AnalyzedGetRms; while it is false they return early with neutral values.
        /// </summary>
        protected bool isSource;                        // ソースフラグ
        protected string cueSheet = "";                 // 使用するCueSheet

        // 同時再生キューシート制御
        private int playback_max;
        /// <summary>
        /// Next slot of playback_lst and cuename_lst to overwrite; it wraps to 0 at playback_max,
        /// so the ring keeps the latest playback_max plays.
        /// </summary>
        private int playback_idx;
        /// <summary>
        /// Most recent successful playback; it is the target of Stop, Pause, GetTime,
        /// GetPlayedSamples, AISAC updates and time-stretch updates.
        /// </summary>
        private CriAtomExPlayback playback_cur;

#pragma warning disable 168
        /// <summary>
        /// Parallel to cuename_lst: slot i holds the playback that was started when cuename_lst[i]
        /// was recorded.
        /// </summary>
        private CriAtomExPlayback[] playback_lst;
        private List<string> cuename_lst;
        /// <summary>
        /// Name of the cue in playback_cur, blanked by Stop; GetCueName reports it only while the
        /// player is preparing or playing.
        /// </summary>
        private string cuename_cur;
        /// <summary>
        /// Last name passed to Play(string), stored before any rejection check, so it can differ
        /// from cuename_cur.
        /// </summary>
        private string cuename_req;
#pragma warning restore 168
        private bool isAnalyzer;
        protected CriAtomExOutputAnalyzer analyzer = null;
        // DSPタイムストレッチ
        protected float nowTimeStretchRatio; // 設定値
        /// <summary>
        /// _Update compares the pending ratio with this applied one and pushes a change to the
        /// player only when the two differ.
        /// </summary>
        protected float oldTimeStretchRatio; // 設定済み値
        // ボイスプールを使用するソースのみ使用する
        protected bool isVoicePool;
        protected CriAtomExStandardVoicePool standardVoicePool;

        private long samples;
        /// <summary>
        /// Set by Set3DPan and cleared after every Play(string) attempt that gets past the name
        /// checks, so a custom pan covers just the next play.
        /// </summary>
        private bool is3DPanPlay;

        /// <summary>
        /// Starts the cue described by cueInfo and returns its playback through the out parameter;
        /// returning false leaves all ring and current-cue bookkeeping untouched.
        /// </summary>
        public abstract bool _Play(Adxcs.CueSheetInfo.CueInfo cueInfo, out CriAtomExPlayback playback);

        /// <summary>
        /// Leaves playback_max at 0 with a one-element playback_lst and an empty cuename_lst; no
        /// analyzer, voice pool or source type is set up.
        /// </summary>
        public AdxcsPlayer() {
            this.cueSheet = "";
            this.dataMax = 0;
            this.dataOfs = 0;
            this.playback_max = 0;
            this.playback_idx = 0;
            this.playback_lst = new CriAtomExPlayback[1];
            this.playback_cur = new CriAtomExPlayback();
            this.cuename_lst = new List<string>();
            this.cuename_cur = "";
            this.cuename_req = "";
            this.isAnalyzer = false;
            this.analyzer = null;
            this.nowTimeStretchRatio = 1f; // 1 は通常再生と同じ
            this.oldTimeStretchRatio = 1f; // 1 は通常再生と同じ 
        }

        /// <summary>
        /// 内部コンストラクタ
        /// SourceType ... ソースのタイプ
        /// category ... ソースのカテゴリー
        /// cueSheet ... 使用するキューシート名
        /// isAnalyzer ... 解析器を使用するかどうか
        /// isVoicePool ... 音声ボイスプールを使用するかどうか
        /// iPlaybackMax ... 同時再生数
        /// iDataMax ... データ最大数
        /// iDataOfs ... データインデックスオフセット
        /// </summary>
        public AdxcsPlayer(SourceType eSourceType, Category eCategory, string cueSheet, bool isAnalyzer, bool isVoicePool, int iPlaybackMax, int iDataMax, int iDataOfs) {
            srcType = eSourceType;
            category = eCategory;
            this.cueSheet = cueSheet;
            dataMax = iDataMax;
            dataOfs = iDataOfs;
            isSource = false;

            // 同時再生用の変数を動的に確保
            playback_max = iPlaybackMax;
            playback_idx = 0;
            playback_cur = new CriAtomExPlayback();
            playback_lst = new CriAtomExPlayback[playback_max];
            cuename_lst = new List<string>(playback_max);
            cuename_cur = "";
            cuename_req = "";
            // Fills every slot with an empty playback and an empty name, so Stop and StopAll can
            // index all playback_max entries from the start.
            for (int i = 0; i < playback_max; i++) {
                playback_lst[i] = new CriAtomExPlayback();
                cuename_lst.Add("");
            }
            // 各解析器を使用する場合はこのタイミングで生成
            if (isAnalyzer) {
                this.isAnalyzer = true;
                // Only the level meter is enabled, which is what AnalyzedGetRms reads.
                CriAtomExOutputAnalyzer.Config analyzerConfig = new CriAtomExOutputAnalyzer.Config();
                analyzerConfig.enableLevelmeter = true;
                analyzer = new CriAtomExOutputAnalyzer(analyzerConfig);
            }
            else {
                this.isAnalyzer = false;
                analyzer = null;
            }
            if (isVoicePool) {
                this.isVoicePool = true;
                // The pool identifier is 100 plus the source type ordinal, e.g. SSE (ordinal 3)
                // gets 103, which keeps pools of different source types apart; the DSP time
                // stretch attached here is what the ratio changes in _Update rely on.
                standardVoicePool = new CriAtomExStandardVoicePool(2, 2, 112000, true, 100U + (uint)srcType);
                standardVoicePool.AttachDspTimeStretch();
            }
            else {
                this.isVoicePool = false;
                standardVoicePool = null;
            }
        }

        /// <summary>
        /// カテゴリーの取得
        /// </summary>
        public Category GetCategory() {
            return this.category;
        }

        public int DataMax {
            get { return dataMax; }
            set { dataMax = value; }
        }

        public int DataOfs {
            get { return dataOfs; }
            set { dataOfs = value; }
        }

        public string CueNameReauest {
            get { return cuename_req; }
        }

        /// <summary>
        /// ISO Timeの取得
        /// </summary>
        public string GetTimeWithFormat() {
            // Formats GetTime as h:mm:ss:mmm with unpadded hours: 3,723,456 ms gives h=1,
            // m=62%60=2, s=3723%60=3 and "1:02:03:456".
            long ms = GetTime();
            long h = ms / 3600000;
            long m = (ms / 60000) % 60;
            long s = ms / 1000 % 60;

            return h + ":" + string.Format("{0:D2}", m) + ":" + string.Format("{0:D2}", s) + ":" + string.Format("{0:D3}", ms % 1000);
        }

        /// <summary>
        /// Time
        /// 取得した時_msecで返却する
        /// cueSheet内で、volumeAttribute="RPC"での時正常に空値を返却しない場合がある
        /// 代わりに、GetPlayedSamplesを使用すること
        /// </summary>
        public long GetTime() {
            if (isSource == false) return 0;
            long time = playback_cur.GetTime();
            // Negative values from the playback are reported as 0.
            if (time < 0) time = 0;
            return time;
        }

        public float GetPlayedSamples() {
            // Converts played samples to milliseconds: 48,000 samples at 48,000 Hz gives 1000; the
            // samples field keeps the raw count from the last call.
            if (playback_cur.GetNumPlayedSamples(out samples, out int rate)) {
                return (float)(samples * 1000) / (float)rate; // to msec
            }
            else { // PlaybackがStopしてもLip同期処理を行っているため。Lip同期処理が終了したら-1に
                // Returns -1 rather than 0 whenever the count is unavailable, so callers can tell
                // an ended playback from one at its start.
                samples = 0;
                return -1;
            }
        }

        /// <summary>
        /// Samples数の取得
        /// </summary>
        public string GetPlayedSamplesWithFormat() {
            return GetPlayedSamplesWithFormat(GetPlayedSamples());
        }
        /// <summary>
        /// Same h:mm:ss:mmm layout as GetTimeWithFormat, with the fraction truncated; the -1 from
        /// GetPlayedSamples gives h, m and s of 0 and a millisecond part of -1, so the result is
        /// "0:00:00:-001".
        /// </summary>
        public string GetPlayedSamplesWithFormat(float fSample) {
            long ms = (long)fSample;
            long h = ms / 3600000;
            long m = (ms / 60000) % 60;
            long s = ms / 1000 % 60;
            return h + ":" + string.Format("{0:D2}", m) + ":" + string.Format("{0:D2}", s) + ":" + string.Format("{0:D3}", ms % 1000);
        }

        /// <summary>
        /// パラメータコントロールターゲット(AISAC)の設定
        /// </summary>
        public void SetAisacControl(string szControlIdName, float fValue) {
            // Sets the AISAC value on the player and pushes it to the current playback at once
            // through Update, so a cue that is already playing follows the change.
            player.SetAisacControl(szControlIdName, fValue);
            player.Update(playback_cur);
        }

        /// <summary>
        /// ボリュームの設定
        /// </summary>
        public virtual void SetVolume(float fVolume) {
            // Clamps to 0..1 before storing and applying the value, e.g. 1.5 becomes 1 and -0.2
            // becomes 0.
            if (fVolume > 1) fVolume = 1;
            else if (fVolume < 0) fVolume = 0;
            this.volume = fVolume;
            this.player.SetVolume(this.volume);
        }
        public float GetVolume() {
            return this.volume;
        }

        /// <summary>
        /// DSPタイムストレッチの0.5~1|1~2以外を使用する場合は非対応
        /// </summary>
        private float ChkTimeStretch(float fRatio) {
            // Clamps to 0.5..2, e.g. 3 becomes 2 and 0.1 becomes 0.5.
            if (fRatio < 0.5f) {
                return 0.5f;
            }
            else if (fRatio > 2f) {
                return 2f;
            }
            return fRatio;
        }

        /// <summary>
        /// DSPタイムストレッチを設定
        /// </summary>
        public void SetTimeStretch(float fRatio) {
            // Only records the ratio, which reaches the player in _Update after the next
            // successful Play(string); without a voice pool the call is ignored.
            if (isVoicePool == true && standardVoicePool != null) {
                this.oldTimeStretchRatio = this.nowTimeStretchRatio;    // 古い値を保存
                this.nowTimeStretchRatio = ChkTimeStretch(fRatio);      // 新しい値を保存
            }
        }

        /// <summary>
        /// 3DPanを設定
        /// </summary>
        public virtual void Set3DPan(float fAngle = 0f, float fDistance = 1f, float fVolume = 1f) {
            // Applies the pan to the player now and marks it, so the next Play(string) skips its
            // default pan reset.
            player.SetPan3dAngle(fAngle);
            player.SetPan3dInteriorDistance(fDistance);
            player.SetPan3dVolume(fVolume);
            is3DPanPlay = true;
        }

        /// <summary>
        /// カテゴリを設定
        /// </summary>
        public void SetCategory(string szCategory) {
            // Clears the categories set before, so the player carries only szCategory.
            player.UnsetCategory();
            player.SetCategory(szCategory);
        }

        /// <summary>
        /// ステータスの取得
        /// </summary>
        public CriAtomExPlayer.Status GetStatus() {
            if (player != null) {
                return player.GetStatus();
            }
            else {
                return CriAtomExPlayer.Status.Stop;
            }
        }
        public bool IsPlaying() {
            CriAtomExPlayer.Status status = GetStatus();
            // Prep counts as playing, so a cue that is still preparing is reported as playing and
            // GetCueName returns its name.
            if (status == CriAtomExPlayer.Status.Prep || status == CriAtomExPlayer.Status.Playing) {
                return true;
            }
            return false;
        }

        public CriAtomExPlayback.Status GetStatus(int iSeq) {
            if (isSource == false) return CriAtomExPlayback.Status.Removed;
            // Indices at or past the ring size report Removed instead of reading the array.
            if (iSeq >= playback_max) return CriAtomExPlayback.Status.Removed;
            return playback_lst[iSeq].GetStatus();
        }

        /// <summary>
        /// 再生中のCue名を返却
        /// </summary>
        public string GetCueName() {
            if (this.IsPlaying()) {
                return this.cuename_cur;
            }
            return "";
        }

        // -------------------------------------------------------------------
        // 解析系
        // -------------------------------------------------------------------
        /// <summary>
        /// RMS値の取得
        /// </summary>
        public float AnalyzedGetRms(int iChannel) {
            if (isSource == false) return 0;
            if (isAnalyzer == false) return 0;
            // RMS is read only while the player status is Playing; any other status gives 0.
            if (GetStatus() == CriAtomExPlayer.Status.Playing) {
                return analyzer.GetRms(iChannel);
            }
            return 0;
        }
        public bool AnalyzedGetSpectrumLevels(ref float[] afLevel) {
            return false;
        }

        /// <summary>
        /// プロジェクトのDSPタイムストレッチを使用しない場合は以下をする必要がある
        /// [At Unity UI操作時]
        /// プロジェクト内のDSPタイムストレッチを使って音声再生する全てのCueSheetに対し
        /// ボイスプールのDSPタイムストレッチはアタッチ済みであることはAtomからは確認できないため
        /// 設定方法が法則的に判別不可(あるいはまだ方法が見つかっていない)、設定するとサウンドに悪影響を及ぼす
        /// 例) 「プロジェクトや各CueSheetでのDSPタイムストレッチを使わない設定」or「ボイスプールでのタイムストレッチを使い、プロジェクト内データ全てにアタッチ済みであることを確認」
        /// [コードにて]
        /// player.SetDspTimeStretchRatio();は1.0～2.0、0.5～1.0の範囲を超えて設定するとサウンドに悪影響を及ぼす
        /// もしくは不正な再生エラーが出力される
        /// </summary>
        private void _Update() {
            // Applies a pending ratio once and then resets the pending value to 1. After
            // SetTimeStretch(1.5), one play sets 1.5 and leaves old=1.5 and now=1; the following
            // play sees 1 != 1.5 and restores ratio 1. It runs only after a successful
            // Play(string).
            if (isVoicePool == true && standardVoicePool != null) {
                // DSPタイムストレッチを設定
                if (nowTimeStretchRatio != oldTimeStretchRatio) {
                    player.SetDspTimeStretchRatio(nowTimeStretchRatio);
                    // Update pushes the new ratio onto the playback that was just started.
                    player.Update(playback_cur);
                    oldTimeStretchRatio = nowTimeStretchRatio;

                    // ゲーム(本プログラム)のループ1Flowで1連射したらDSPタイムストレッチは自動的にリセットをかける
                    nowTimeStretchRatio = 1f;
                }
            }
        }

        /// <summary>
        /// Play 0...Stop
        /// </summary>
        /// <param name="iIndex">0以上で再生キュー名を選択して演奏</param>
        /// <param name="szAcbName">CueNameの指定があれば該当CueSheet内から検索できる</param>
        public bool Play(int iIndex, string szAcbName = "") {
            string szCueName = "";
            // -1 and 65535 (ushort.MaxValue) act as a stop command instead of an index.
            if (iIndex == -1 || iIndex == ushort.MaxValue) {
                this.Stop();
                return false;
            }
            int iPlayIdx = this.dataOfs + iIndex;
            // With an ACB name the lookup is narrowed to that cue sheet; otherwise the category's
            // list is searched by the offset index.
            if (string.IsNullOrEmpty(szAcbName)) {
                szCueName = SingletonMonoBehaviour<QualalinLib>.Instance.adxcs.GetCueName(category, iPlayIdx);
            }
            else { // ACB指定がある場合はCue情報内のACB名を参照していてAWB名を参照していなから要注意
                szCueName = SingletonMonoBehaviour<QualalinLib>.Instance.adxcs.GetCueNameById(category, szAcbName, iPlayIdx);
            }
            // An index with no cue name fails without stopping the current cue.
            if (string.IsNullOrEmpty(szCueName)) return false;

            return this.Play(szCueName);
        }

        /// <summary>
        /// Play(初回再生or指定チャンネル)
        /// </summary>
        public bool Play(string szCueName) {
            bool ret = false;
            if (isSource == false) return false;

            cuename_req = szCueName;
            // cuename_req is stored before this check, so a muted request is still visible through
            // CueNameReauest.
            if ((int)(this.volume * 100) <= 0) return false; // volume 0 なら演奏しない方が安全
            if (string.IsNullOrEmpty(szCueName)) {
                this.Stop();
                return false;
            }
            // Cue names containing _OFF or _NON are treated as stop requests.
            if (szCueName.Contains("_OFF") || szCueName.Contains("_NON")) {
                this.Stop();
                return false;
            }
            Adxcs.CueSheetInfo.CueInfo _inf = SingletonMonoBehaviour<QualalinLib>.Instance.adxcs.GetCueInfo(category, szCueName);
            // The result is used only when its name matches the request; a mismatch returns false
            // without stopping anything.
            if (_inf.name != szCueName) return false;

            // アップサンプルだと同音階が重なると音が飛ぶようにならないか対策
            string szNewName = szCueName;
            // For BGM and ESE, asking for the cue already held in playback_cur while it is not
            // Removed does nothing, so the running playback continues instead of a second copy
            // starting.
            if (this.srcType == SourceType.BGM || this.srcType == SourceType.ESE) {
                if (szNewName == this.cuename_cur && this.playback_cur.GetStatus() != CriAtomExPlayback.Status.Removed) {
                    return false;
                }
            }

            // Without a preceding Set3DPan, pan is reset to angle 0, interior distance 1 and
            // volume 1, so an earlier custom pan does not carry over.
            if (is3DPanPlay == false) { // 3d pan preだったらスルー
                this.player.SetPan3dAngle(0f);
                this.player.SetPan3dInteriorDistance(1f);
                this.player.SetPan3dVolume(1f);
            }
            // キューの再生
            CriAtomExPlayback playback;
            // On success the playback becomes current and is written to ring slot playback_idx;
            // with playback_max 3 the slots fill 0, 1, 2, 0 and so on, overwriting the oldest.
            if (this._Play(_inf, out playback)) {
                this.playback_cur = playback;
                this.cuename_cur = szNewName;
                this.playback_lst[this.playback_idx] = this.playback_cur;
                this.cuename_lst[this.playback_idx] = this.cuename_cur;
                if (++this.playback_idx >= this.playback_max) this.playback_idx = 0;
                this._Update();
                ret = true;
            }
            // Cleared whether or not the cue started.
            is3DPanPlay = false;
            return ret;
        }

        /// <summary>
        /// 全再生チャンネルを停止
        /// ignoresReleaseTime = true リリース値を使わない
        /// </summary>
        public void Stop(bool ignoresReleaseTime = false) {
            if (isSource == false) return;

            // Only the current playback is stopped; other ring entries keep playing.
            this.playback_cur.Stop(ignoresReleaseTime);

            // Every ring name equal to the current cue is blanked, including older slots that hold
            // the same name.
            for (int i = 0; i < playback_max; i++) {
                if (cuename_lst[i] == this.cuename_cur) {
                    cuename_lst[i] = "";
                }
            }
            this.cuename_cur = "";
        }

        public void StopAll(bool ignoresReleaseTime = false) {
            if (isSource == false) return;

            this.Stop(ignoresReleaseTime);
            // Also stops each ring slot, which reaches playbacks that later plays have replaced as
            // current.
            for (int i = 0; i < playback_max; i++) {
                this.playback_lst[i].Stop(ignoresReleaseTime);
                this.cuename_lst[i] = "";
            }
        }

        /// <summary>
        /// 再生のポーズをかける
        /// bStat = true Pause / bStat = false Resume
        /// </summary>
        public void Pause(bool bStat) {
            if (isSource == false) return;
            this.playback_cur.Pause(bStat);
        }

        public bool IsPaused() {
            if (isSource == false) return false;
            return this.playback_cur.IsPaused();
        }


    }
}
