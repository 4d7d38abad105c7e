/*
 * Holds the player's option settings (sound volumes, message skip mode and speeds, per-character
 * voice volume and on/off, key bindings, auto-save mode and language) and turns them into a
 * fixed-order binary record and back. The volume setters reject values above the maximum and,
 * unless the instance was built as temporary, pass the stored value straight to the adxcs or mwsfd
 * player. The three arrays must already exist before InitData, ReadByte, CopyValue or Compare run,
 * because those only walk existing arrays; SetDefaultVoice and SetDefaultControls are what
 * allocate them. WriteByte, ReadByte and Length must keep one field order and size.
 */
using System;
using System.IO;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

namespace Qualalin.Game
{
    [Serializable]
    public class Options : SaveDataBase//<-- GlobalSaveBase
    {
        //--- enum ---
        public enum OP_SKIP_MODE
        {
            /// <summary>
            /// WriteByte stores this enum as its int value (VIEWED 0, FORCE 1), so reordering or
            /// inserting members changes what saved records mean.
            /// </summary>
            VIEWED,
            FORCE,
        }
        public enum OP_AUTO_SAVE_MODE
        {
            /// <summary>
            /// Written as an int (BOTH 0, BRANCH 1, SCENE 2, NONE 3), and ReadByte casts the int
            /// back with no range check, so the member order must stay fixed.
            /// </summary>
            BOTH,
            BRANCH,
            SCENE,
            NONE,
        }

        //--- static const数値 ---
        public const Options.OP_SKIP_MODE OP_MSG_SKIP_MODE = Options.OP_SKIP_MODE.VIEWED;
        /// <summary>
        /// These maxima feed both the Range attributes and the setters; a setter given a larger
        /// value keeps the value it already had.
        /// </summary>
        public const float OP_VOLUME_MAX = 1.0f;
        /// <summary>
        /// OP_SPEED_MAX bounds all five message speed setters, and OP_OPACITY_MAX bounds the window
        /// opacity setter.
        /// </summary>
        public const float OP_SPEED_MAX = 1.0f;
        public const float OP_OPACITY_MAX = 1.0f;
        /// <summary>
        /// Applied by SetDefaultVolume; every default is at or below OP_VOLUME_MAX, so no setter
        /// rejects them.
        /// </summary>
        public const float OP_BGM_DEFAULT_VOLUME = 0.5f;
        public const float OP_ESE_DEFAULT_VOLUME = 0.5f;
        public const float OP_NSE_DEFAULT_VOLUME = 1.0f;
        public const float OP_SSE_DEFAULT_VOLUME = 1.0f;
        public const float OP_VOI_DEFAULT_VOLUME = 1.0f;
        public const float OP_MOV_DEFAULT_VOLUME = 1.0f;
        /// <summary>
        /// Applied by SetDefaultMessage; all message defaults are at or below 1.0, so each one is
        /// accepted by its setter.
        /// </summary>
        public const float OP_MSG_VIEWED_SPEED = 1.0f;
        public const float OP_MSG_FORCE_SPEED = 1.0f;
        public const float OP_MSG_AUTOPLAY_SPEED = 0.5f;
        public const float OP_MSG_WINDOW_OPACITY = 1.0f;
        public const float OP_MSG_DEFAULT_SPEED = 0.5f;

        /// <summary>
        /// Number of voice slots InitDefaultVoice fills; ChrVolume and ChrOutput need at least this
        /// many elements or that loop throws IndexOutOfRangeException.
        /// </summary>
        public const int OP_CHR_MAX = 57;
        public const float OP_CHR_DEFUAT_VOLUME = 1.0f;
        public const bool  OP_CHR_DEFUAT_OUTPUT = true;

        //キーコンフィグボタンのデフォルトは、ここに変更
        //ロードの場合は、アレイのLengthで処理を行うのでこの値はいらない
        public Qualalin.Lib.Joycon.JC[] OP_KEY_DEFAULT = { Qualalin.Lib.Joycon.JC.PAD_L,  //１が動く
                                                        Qualalin.Lib.Joycon.JC.SELECT, //２チビカメラ
                                                        Qualalin.Lib.Joycon.JC.START,
                                                        Qualalin.Lib.Joycon.JC.PAD_U, // Z
                                                        Qualalin.Lib.Joycon.JC.LTRG1, // X
                                                        Qualalin.Lib.Joycon.JC.RTRG1, // C
                                                        Qualalin.Lib.Joycon.JC.LSTICK_U }; //７キー音声機能スキップ 

        //--- メンバー変数 ---
        //--- サウンド ---
        [SerializeField] [Range(0, OP_VOLUME_MAX)]  float bgmVolume;//Max 1.0f依存関係あり
        /// <summary>
        /// A value above OP_VOLUME_MAX leaves the field unchanged, but SetVolume is still called
        /// with the kept value: setting 1.2 while at 0.5 leaves 0.5 and sends 0.5 again. The Range
        /// attribute only limits the Unity Inspector, not this setter.
        /// </summary>
        public float BgmVolume {
            get { return this.bgmVolume; }
            set {
                this.bgmVolume = (value <= OP_VOLUME_MAX) ? value : this.bgmVolume;
                if (!isTemporary)
                {
                    Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.BGM, this.bgmVolume);
                }
            }
        }
        [SerializeField] [Range(0, OP_VOLUME_MAX)]  float eseVolume;//Max 1.0f依存関係あり
        /// <summary>
        /// Same rule as BgmVolume, sent to the ESE category.
        /// </summary>
        public float EseVolume {
            get { return this.eseVolume; }
            set {
                this.eseVolume = (value <= OP_VOLUME_MAX) ? value : this.eseVolume;
                if (!isTemporary)
                {
                    Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.ESE, this.eseVolume);
                }
            }
        }
        [SerializeField] [Range(0, OP_VOLUME_MAX)]  float nseVolume;//Max 1.0f依存関係あり
        /// <summary>
        /// Same rule, sent to the NSE category.
        /// </summary>
        public float NseVolume {
            get { return this.nseVolume; }
            set {
                this.nseVolume = (value <= OP_VOLUME_MAX) ? value : this.nseVolume;
                if (!isTemporary)
                {
                    Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.NSE, this.nseVolume);
                }        
            }
        }
        [SerializeField] [Range(0, OP_VOLUME_MAX)]  float sseVolume;//Max 1.0f依存関係あり
        /// <summary>
        /// Same rule, sent to the SSE category.
        /// </summary>
        public float SseVolume {
            get { return this.sseVolume; }
            set {
                this.sseVolume = (value <= OP_VOLUME_MAX) ? value : this.sseVolume;
                if (!isTemporary)
                {
                    Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.SSE, this.sseVolume);
                }
            }
        }
        [SerializeField] [Range(0, OP_VOLUME_MAX)]  float voiVolume;//Max 1.0f依存関係あり
        /// <summary>
        /// Same rule, sent to the VOI category.
        /// </summary>
        public float VoiVolume {
            get { return this.voiVolume; }
            set {
                this.voiVolume = (value <= OP_VOLUME_MAX) ? value : this.voiVolume;
                if (!isTemporary)
                {
                    Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.VOI, this.voiVolume);
                }        
            }
        }
        [SerializeField] [Range(0, OP_VOLUME_MAX)]  float movVolume;//Max 1.0f依存関係あり
        /// <summary>
        /// Same rule, but the movie volume goes to mwsfd instead of adxcs.
        /// </summary>
        public float MovVolume {
            get { return this.movVolume; }
            set {
                this.movVolume = (value <= OP_VOLUME_MAX) ? value : this.movVolume;
                if (!isTemporary)
                {
                    Lib.QualalinLib.Instance.mwsfd.SetVolume(this.movVolume);
                }
            }
        }
        //--- メッセージ ---
        [SerializeField] Options.OP_SKIP_MODE msgSkipMode;
        public Options.OP_SKIP_MODE MsgSkipMode {
            get { return this.msgSkipMode; }
            set { this.msgSkipMode = value; }
        }
        [SerializeField] [Range(0, OP_SPEED_MAX)] float msgViewedSpeed;
        /// <summary>
        /// The message setters share the OP_SPEED_MAX rule but never touch the audio players, so
        /// isTemporary has no effect on them.
        /// </summary>
        public float MsgViewedSpeed {
            get { return this.msgViewedSpeed; }
            set { this.msgViewedSpeed = (value <= OP_SPEED_MAX) ? value : this.msgViewedSpeed; }
        }
        [SerializeField] [Range(0, OP_SPEED_MAX)] float msgForceSpeed;
        public float MsgForceSpeed {
            get { return this.msgForceSpeed; }
            set { this.msgForceSpeed = (value <= OP_SPEED_MAX) ? value : this.msgForceSpeed; }
        }
        [SerializeField] [Range(0, OP_SPEED_MAX)] float msgAutoPlaySpeed;
        public float MsgAutoPlaySpeed {
            get { return this.msgAutoPlaySpeed; }
            set { this.msgAutoPlaySpeed = (value <= OP_SPEED_MAX) ? value : this.msgAutoPlaySpeed; }
        }
        /// <summary>
        /// A value above OP_OPACITY_MAX keeps the previous opacity.
        /// </summary>
        [SerializeField] [Range(0, OP_OPACITY_MAX)] float msgWindowOpacity;
        public float MsgWindowOpacity {
            get { return this.msgWindowOpacity; }
            set { this.msgWindowOpacity = (value <= OP_OPACITY_MAX) ? value : this.msgWindowOpacity; }
        }
        [SerializeField] [Range(0, OP_SPEED_MAX)] float msgSpeed;
        public float MsgSpeed {
            get { return this.msgSpeed; }
            set { this.msgSpeed = (value <= OP_SPEED_MAX) ? value : this.msgSpeed; }
        }
        //--- ボイス ---
        [SerializeField] private float[] chrVolume;
        /// <summary>
        /// The getter hands out the array itself, so a caller writing into it changes this object's
        /// settings directly, and the setter keeps the caller's reference.
        /// </summary>
        public float[] ChrVolume {
            get { return this.chrVolume; }
            set { this.chrVolume = value; }//配列は参照渡しにする
        }
        [SerializeField] private bool[] chrOutput;
        public bool[] ChrOutput {
            get { return this.chrOutput; }
            set { this.chrOutput = value; }//配列は参照渡しにする
        }
        //--- キーコンフィグ ---
        [SerializeField] private uint[] keyConfig;
        /// <summary>
        /// Each entry is the uint value of a Joycon.JC member, as InitDefaultControls casts them.
        /// </summary>
        public uint[] KeyConfig {
            get { return this.keyConfig; }
            set { this.keyConfig = value; }//配列は参照渡しにする
        }
        //--- システム ---
        [SerializeField] Options.OP_AUTO_SAVE_MODE autoSaveMode;
        public Options.OP_AUTO_SAVE_MODE AutoSaveMode {
            get { return this.autoSaveMode; }
            set { this.autoSaveMode = value; }
        }
        public const Options.OP_AUTO_SAVE_MODE OP_AUTO_SAVE_DEFAULT = Options.OP_AUTO_SAVE_MODE.BOTH;
        /// <summary>
        /// Like the other enums, LanguageMode is saved and loaded as a plain int.
        /// </summary>
        [SerializeField] Language.Mode languageMode;
        public Language.Mode LanguageMode {
            get { return this.languageMode; }
            set { this.languageMode = value; }
        }
        public const Language.Mode OP_LANGUAGE_DEFAULT = Language.Mode.Jp;

        //--- メンバー変数 ---
        //--- Formfeedメニュー or 戻る などでOption閲覧をした時に変更がLast関数で保存された
        //    時にSEの音が変わるため、テンポラリ変数を追加
        [SerializeField] private bool isTemporary;

        /// <summary>
        /// A call with no arguments binds to this constructor rather than the one with an optional
        /// parameter; both leave every setting at zero and every array null until the SetDefault
        /// methods run.
        /// </summary>
        public Options()
        {
            this.isTemporary = false;
        }
        //--------------------------------------------------------
        //
        /// <summary>初期化処理</summary>
        /// <param name="bTemporary">true:一時的に作成。オプジェクト破棄必要。</param>
        //
        //--------------------------------------------------------
        public Options(bool bTemporary=false)
        {
            // With true, the volume setters and SetDefaultVolume skip the audio players, so values
            // can be changed on this copy without being heard.
            this.isTemporary = bTemporary;
        }

        //--------------------------------------------------------
        //
        /// <summary>Optionデータを初期化</summary>
        //
        //--------------------------------------------------------
        public override void InitData()
        {
            // The two Init calls only write into arrays that already exist; unlike SetDefaultVoice
            // and SetDefaultControls they do not allocate. SetDefaultVolume also pushes the
            // defaults to audio when the instance is not temporary.
            this.SetDefaultVolume();
            this.SetDefaultMessage();
            this.SetDefaultSystem();
            this.InitDefaultVoice();
            this.InitDefaultControls();
        }
        /// <summary>
        /// Nothing to prepare before saving or fix up after loading; all conversion happens in
        /// WriteByte and ReadByte.
        /// </summary>
        public override void SavePreprocess()
        {
        }
        public override void LoadPostprocess(int iMax = 0, int iSize = 0)
        {
        }

        public override int Max()
        {
            return 0;
        }
        //IOバイナリで書き込む時のサイズのゲルメソッド
        public override int Length()
        {
            // Sums sizes in WriteByte order: six volumes, the skip mode as an int and five message
            // floats give 12 × 4 = 48 bytes.
            int iLength = 0
                        + sizeof(float)                 //BgmVlume; 
                        + sizeof(float)                 //SeVlume;
                        + sizeof(float)                 //NseVolume;
                        + sizeof(float)                 //SseVloume;
                        + sizeof(float)                 //VoiVolume;
                        + sizeof(float)                 //MovVolume;
                        + sizeof(int)                   //メッセージスキップMode;
                        + sizeof(float)                 //VewedSpeed;
                        + sizeof(float)                 //ForceSpeed;
                        + sizeof(float)                 //AutoPLaySpeed;
                        + sizeof(float)                 //WindowOpacity
                        + sizeof(float);                //DefaultSpeed
            // Per element, a float adds 4 bytes and a bool 1, since BinaryWriter writes each bool
            // as a single byte.
            iLength +=  sizeof(float) * (this.ChrVolume.Length);    //ChrVolumeの配列の長さ-->要素数文
            iLength +=  sizeof(bool) * (this.ChrOutput.Length);     //ChrOutputの配列の長さ-->要素数分
            // Each uint adds 4; then come AutoSaveMode, LanguageMode and the two zero ints
            // WriteByte appends, 16 bytes. With arrays of 57, 57 and 7 elements the total is 48 +
            // 228 + 57 + 28 + 16 = 377 bytes.
            iLength +=  sizeof(uint) * (this.KeyConfig.Length) +      //KeyConfigの配列の長さ-->要素数分
                        + sizeof(int)                   //AutoSaveMode
                        + sizeof(int)                 //LanguageMode
                        + sizeof(int)                   //[INSERT]
                        + sizeof(int)                   //[INSERT]
                        ;
            
            return iLength;
        }
        public override Byte[] ByteLength()
        {
            // Length as a four-byte array in the machine's byte order, as BitConverter produces
            // it.
            return BitConverter.GetBytes(Length());
        }

        //セーブデータは、暗号化と、検証用のチェックサムが必要
        public override byte[] WriteByte(out byte[] abyHashValue)
        {
            // Builds the record in memory in the exact order Length counts and ReadByte reads,
            // then hashes the finished bytes.
            using (MemoryStream mstMemory = new MemoryStream())
            {
                using (BinaryWriter bwWriter = new BinaryWriter(mstMemory))
                {
                    bwWriter.Write(BgmVolume);
                    bwWriter.Write(EseVolume);
                    bwWriter.Write(NseVolume);
                    bwWriter.Write(SseVolume);
                    bwWriter.Write(VoiVolume);
                    bwWriter.Write(MovVolume);

                    // Enums go out as their int value.
                    bwWriter.Write((int)MsgSkipMode);
                    bwWriter.Write(MsgViewedSpeed);
                    bwWriter.Write(MsgForceSpeed);
                    bwWriter.Write(MsgAutoPlaySpeed);
                    bwWriter.Write(MsgWindowOpacity);
                    bwWriter.Write(MsgSpeed);

                    // No element counts are stored, so ReadByte depends on its own arrays having
                    // these same lengths.
                    int iLength = this.ChrVolume.Length;
                    for (int i = 0; i < iLength; i++) { bwWriter.Write(ChrVolume[i]); }
                    iLength = this.ChrOutput.Length;
                    for (int i = 0; i < iLength; i++) { bwWriter.Write(ChrOutput[i]); }
                    iLength = this.KeyConfig.Length;
                    for (int i = 0; i < iLength; i++) { bwWriter.Write(KeyConfig[i]); }

                    bwWriter.Write((int)AutoSaveMode);
                    bwWriter.Write((int)LanguageMode);
                    // Two zero ints close the record; ReadByte stops before them, so they only
                    // count toward Length and the hash.
                    for (int i = 0; i < 2; i++) {bwWriter.Write(0);}
                    // The MD5 digest covers exactly the bytes returned and reaches the caller
                    // through the out parameter.
                    byte[] abyValue = mstMemory.ToArray();
                    /// チェックサムを作成
                    abyHashValue = new MD5CryptoServiceProvider().ComputeHash(abyValue);
                    return abyValue;
                }
            }
        }
        //保存されたバイトをセーブデータに戻す
        //書き込んだ順と同じにすること！
        public override void ReadByte(byte[] abyVal)
        {
            // Values pass through the property setters, so loaded volumes are also sent to the
            // audio players when not temporary, and a stored value above its maximum leaves the
            // current one in place.
            using (MemoryStream mstMemory = new MemoryStream(abyVal))
            {
                using (BinaryReader brReader = new BinaryReader(mstMemory))
                {
                    this.BgmVolume = brReader.ReadSingle();
                    this.EseVolume = brReader.ReadSingle();
                    this.NseVolume = brReader.ReadSingle();
                    this.SseVolume = brReader.ReadSingle();
                    this.VoiVolume = brReader.ReadSingle();
                    this.MovVolume = brReader.ReadSingle();

                    // The int is cast to the enum without any range check.
                    this.MsgSkipMode = (Options.OP_SKIP_MODE)brReader.ReadInt32();
                    this.MsgViewedSpeed = brReader.ReadSingle();
                    this.MsgForceSpeed = brReader.ReadSingle();
                    this.MsgAutoPlaySpeed = brReader.ReadSingle();
                    this.MsgWindowOpacity = brReader.ReadSingle();
                    this.MsgSpeed = brReader.ReadSingle();

                    // Loops use this object's current array lengths, so the arrays must exist and
                    // match the sizes used when writing; if the data runs out, BinaryReader throws
                    // EndOfStreamException.
                    int iLength = this.ChrVolume.Length;
                    for (int i = 0; i < iLength; i++) { this.ChrVolume[i] = brReader.ReadSingle(); }
                    iLength = this.ChrOutput.Length;
                    for (int i = 0; i < iLength; i++) { this.ChrOutput[i] = brReader.ReadBoolean(); }
                    iLength = this.KeyConfig.Length;
                    for (int i = 0; i < iLength; i++) { this.KeyConfig[i] = brReader.ReadUInt32(); }

                    // The two padding ints after LanguageMode are left unread.
                    this.AutoSaveMode = (Options.OP_AUTO_SAVE_MODE)brReader.ReadInt32();
                    this.LanguageMode = (Language.Mode)brReader.ReadInt32();
                }
            }          
        }
        //--- SOUND ---
        public void SetDefaultVolume()
        {
            this.BgmVolume = OP_BGM_DEFAULT_VOLUME;
            this.EseVolume = OP_ESE_DEFAULT_VOLUME;
            this.NseVolume = OP_NSE_DEFAULT_VOLUME;
            this.SseVolume = OP_SSE_DEFAULT_VOLUME;
            this.VoiVolume = OP_VOI_DEFAULT_VOLUME;
            this.MovVolume = OP_MOV_DEFAULT_VOLUME;

            // The defaults reach the ADX categories and the movie player only on a non-temporary
            // instance.
            if (!isTemporary)
            {
                Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.BGM, this.BgmVolume);
                Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.ESE, this.EseVolume);
                Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.NSE, this.NseVolume);
                Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.SSE, this.SseVolume);
                Lib.QualalinLib.Instance.adxcs.SetVolume(Lib.AdxcsPlayer.Category.VOI, this.VoiVolume);
                Lib.QualalinLib.Instance.mwsfd.SetVolume(this.MovVolume);
            }
        }

        public void SetDefaultMessage()
        {
            // Resets the skip mode to VIEWED along with every message speed and the window
            // opacity.
            this.MsgSkipMode = Options.OP_MSG_SKIP_MODE;
            this.MsgViewedSpeed = Options.OP_MSG_VIEWED_SPEED;
            this.MsgForceSpeed = Options.OP_MSG_FORCE_SPEED;
            this.MsgAutoPlaySpeed = Options.OP_MSG_AUTOPLAY_SPEED;
            this.MsgWindowOpacity = Options.OP_MSG_WINDOW_OPACITY;
            this.MsgSpeed = OP_MSG_DEFAULT_SPEED;
        }

        public void SetDefaultSystem()
        {
            this.AutoSaveMode = Options.OP_AUTO_SAVE_DEFAULT;
            this.LanguageMode = Options.OP_LANGUAGE_DEFAULT;
        }

        public void SetDefaultVoice()
        {
            // The array size is SysUtility.bound applied to OP_CHR_MAX and 16; InitDefaultVoice
            // then writes indices 0 to 56, so the size must be at least 57.
            int iMaxChrLength = Qualalin.Util.SysUtility.bound(OP_CHR_MAX, 16);
            // Fresh arrays replace the old ones, so references callers took through the getters
            // stop tracking this object.
            this.ChrVolume = new float[iMaxChrLength];
            this.ChrOutput = new bool[iMaxChrLength];
            this.InitDefaultVoice();
        }
        public void InitDefaultVoice()
        {
            // Only the first OP_CHR_MAX slots of the existing arrays are set; any slots beyond
            // keep their values.
            for (int i = 0; i < OP_CHR_MAX; i++)
            {
                this.ChrVolume[i] = OP_CHR_DEFUAT_VOLUME;
                this.ChrOutput[i] = OP_CHR_DEFUAT_OUTPUT;
            }//for
        }

        public void SetDefaultControls()
        {
            // Sized by SysUtility.bound of the default key count (7) and 16; InitDefaultControls
            // writes 7 entries, so at least 7 are needed.
            int iMaxChrLength = Qualalin.Util.SysUtility.bound(OP_KEY_DEFAULT.Length, 16);
            this.KeyConfig = new uint[iMaxChrLength];
            this.InitDefaultControls();
        }
        public void InitDefaultControls()
        {
            // Only the first OP_KEY_DEFAULT.Length entries are set, each as the uint value of its
            // JC member; any later entries stay 0 after SetDefaultControls.
            int iLength = OP_KEY_DEFAULT.Length;
            for (int i = 0; i < iLength; i++)
            {
                this.KeyConfig[i] = (uint)OP_KEY_DEFAULT[i];
            }
        }

        //--------------------------------------------------------
        //
        /// <summary>Optionデータのコピー</summary>
        /// <param name="cSrcOptions">コピー元</param>
        //
        //--------------------------------------------------------
        public void CopyValue(Options cSrcOptions)
        {
            // Copies through the setters, so a non-temporary target also applies the copied
            // volumes to audio; isTemporary itself is not copied.
            this.BgmVolume = cSrcOptions.BgmVolume;
            this.EseVolume = cSrcOptions.EseVolume;
            this.NseVolume = cSrcOptions.NseVolume;
            this.SseVolume = cSrcOptions.SseVolume;
            this.VoiVolume = cSrcOptions.VoiVolume;
            this.MovVolume = cSrcOptions.MovVolume;

            this.MsgSkipMode = cSrcOptions.MsgSkipMode;
            this.MsgViewedSpeed = cSrcOptions.MsgViewedSpeed;
            this.MsgForceSpeed = cSrcOptions.MsgForceSpeed;
            this.MsgAutoPlaySpeed = cSrcOptions.MsgAutoPlaySpeed;
            this.MsgWindowOpacity = cSrcOptions.MsgWindowOpacity;
            this.MsgSpeed = cSrcOptions.MsgSpeed;

            // Values are copied element by element into this object's own arrays, so the two
            // objects never share arrays; the source arrays must be at least as long as these.
            int iLength = this.ChrVolume.Length;
            for (int i = 0; i < iLength; i++) { this.ChrVolume[i] = cSrcOptions.ChrVolume[i]; }
            iLength = this.ChrOutput.Length;
            for (int i = 0; i < iLength; i++) { this.ChrOutput[i] = cSrcOptions.ChrOutput[i]; }
            iLength = this.KeyConfig.Length;
            for (int i = 0; i < iLength; i++) { this.KeyConfig[i] = cSrcOptions.KeyConfig[i]; }

            this.AutoSaveMode = cSrcOptions.AutoSaveMode;
            this.LanguageMode = cSrcOptions.LanguageMode;
        }
        //--------------------------------------------------------
        //
        /// <summary>Optionデータの比較</summary>
        /// <param name="cSrcOptions">比較先</param>
        /// <returns>全て等しい場合はtrue</returns>
        //
        //--------------------------------------------------------
        public bool Compare(Options cSrcOptions)
        {
            // Floats are compared with exact equality, and isTemporary plays no part in the
            // result.
            if (this.BgmVolume != cSrcOptions.BgmVolume) { return false; }
            if (this.EseVolume != cSrcOptions.EseVolume) { return false; }
            if (this.NseVolume != cSrcOptions.NseVolume) { return false; }
            if (this.SseVolume != cSrcOptions.SseVolume) { return false; }
            if (this.VoiVolume != cSrcOptions.VoiVolume) { return false; }
            if (this.MovVolume != cSrcOptions.MovVolume) { return false; }

            if (this.MsgSkipMode != cSrcOptions.MsgSkipMode) { return false; }
            if (this.MsgViewedSpeed != cSrcOptions.MsgViewedSpeed) { return false; }
            if (this.MsgForceSpeed != cSrcOptions.MsgForceSpeed) { return false; }
            if (this.MsgAutoPlaySpeed != cSrcOptions.MsgAutoPlaySpeed) { return false; }
            if (this.MsgWindowOpacity != cSrcOptions.MsgWindowOpacity) { return false; }
            if (this.MsgSpeed != cSrcOptions.MsgSpeed) { return false; }

            // Lengths come from this object; the source arrays must be at least as long, and any
            // source elements past these lengths are not compared.
            int iLength = this.ChrVolume.Length;
            for (int i = 0; i < iLength; i++) { if (this.ChrVolume[i] != cSrcOptions.ChrVolume[i]) { return false; } }
            iLength = this.ChrOutput.Length;
            for (int i = 0; i < iLength; i++) { if (this.ChrOutput[i] != cSrcOptions.ChrOutput[i]) { return false; } }
            iLength = this.KeyConfig.Length;
            for (int i = 0; i < iLength; i++) { if (this.KeyConfig[i] != cSrcOptions.KeyConfig[i]) { return false; } }

            if (this.AutoSaveMode != cSrcOptions.AutoSaveMode) { return false; }
            if (this.LanguageMode != cSrcOptions.LanguageMode) { return false; }

            /// 全て等しい場合はtrueを返す
            return true;
        }
    }

}//namespace Qualalin.Game
