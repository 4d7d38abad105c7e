/*
 * Keeps per-player save-screen state between sessions: whether a save was made, whether the end
 * roll was seen, list positions for the regular, quick and auto save screens, and the player's
 * name as a fixed-size UTF-8 byte buffer. The buffer size is set at construction and drives both
 * Length and ReadByte, so instances reading one save record must be built with the same size.
 * WriteByte and ReadByte share one field order that Length mirrors. SaveDeleteBackup and
 * SaveDeleteRestore carry the flags, regular save-screen position and name across an InitData
 * reset, while the quick and auto save fields take their InitData values.
 */
using System;
using System.IO;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

namespace Qualalin.Game
{
    [Serializable]
    public class PlayEnv : SaveDataBase//<-- GlobalSaveBase
    {
        //セーブしたかしてないか
        public bool flgSaved;
        //エンドロールみたか見てないか
        public bool endRoll;
        //パディング
        public bool padding0_1;
        /// <summary>
        /// The padding members are saved and loaded like any other field and count toward Length.
        /// </summary>
        public bool padding0_2;
        //セーブ画面戻ってきた時の情報
        public int saveDspList; //表示開始リスト場所
        public int saveSelList; //選択リスト場所
        public float saveContentAnchorPosY;

        public int quickSaveDspList;
        public int quickSaveSelList;
        /// <summary>
        /// Starts at -1, outside every array's index range, in the initializer, the constructor and
        /// InitData alike.
        /// </summary>
        public int quickSaveIndex = -1;//クイック保存データのinfo配列の参照位置
        public int padding2_3;//パディング
        public int autoSaveDspList;
        public int autoSaveSelList;
        public int autoSaveIndex = -1;//オートセーブデータのinfo配列の参照位置
        public int padding3_3;//パディング

        /// <summary>
        /// Set once in the constructor and copied by backup and restore; it fixes Length and the
        /// number of bytes ReadByte takes for the name.
        /// </summary>
        private int nameByteSize;
        /// <summary>
        /// Public, so it can be swapped for an array of another length; WriteByte writes whatever
        /// length it holds, while Length and ReadByte use nameByteSize.
        /// </summary>
        public byte[] namebuf;
        /// <summary>
        /// Sets the same values as InitData except the quick and auto display positions, which stay
        /// 0 because no QualalinGame lookup happens here.
        /// </summary>
        public PlayEnv(int iNameBufSize)
        {
            this.flgSaved = false;
            this.endRoll = false;
            this.padding0_1 = false;
            this.padding0_2 = false;

            this.saveDspList = 0;
            this.saveSelList = 0;
            this.saveContentAnchorPosY = 0;
            this.quickSaveDspList = 0;
            this.quickSaveSelList = 0;
            this.quickSaveIndex = -1;
            this.padding2_3 = 0;
            this.autoSaveDspList = 0;
            this.autoSaveSelList = 0;
            this.autoSaveIndex = -1;
            this.padding3_3 = 0;

            this.nameByteSize = iNameBufSize;
            this.namebuf = new byte[iNameBufSize];
        }
        //--------------------------------------------------------
        //
        /// <summary>ユーザーデータを初期化</summary>
        //
        //--------------------------------------------------------
        public override void InitData()
        {
            this.flgSaved = false;
            this.endRoll = false;
            this.padding0_1 = false;
            this.padding0_2 = false;

            this.saveDspList = 0;
            this.saveSelList = 0;
            this.saveContentAnchorPosY = 0;
            // Reads the offsets from QualalinGame.Instance, so InitData requires that instance to
            // exist, unlike the constructor.
            this.quickSaveDspList = QualalinGame.Instance.QuickSaveDataOfs;
            this.quickSaveSelList = 0;
            this.quickSaveIndex = -1;
            this.padding2_3 = 0;
            this.autoSaveDspList = QualalinGame.Instance.AutoSaveDataOfs;
            this.autoSaveSelList = 0;
            this.autoSaveIndex = -1;
            this.padding3_3 = 0;

            // The name is zeroed in place, so the array keeps its length.
            for (int i = 0; i < this.nameByteSize; i++) { this.namebuf[i] = 0; }
        }
        /// <summary>
        /// No work before saving or after loading; WriteByte and ReadByte do all the conversion.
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
            // Four one-byte bools plus eleven 4-byte ints and floats give 48 bytes, then the name;
            // with a 32-byte buffer the record is 80 bytes.
            int iLength = 0
                        + sizeof(bool)                  //this.flgSaved
                        + sizeof(bool)                  //this.endRoll
                        + sizeof(bool)                  //padding0_1
                        + sizeof(bool)                  //padding0_2
                        + sizeof(int)                   //this.saveDspList
                        + sizeof(int)                   //this.saveSelList
                        + sizeof(float)                 //this.saveContentAnchorPosY;
                        + sizeof(int)                   //this.quickSaveDspList
                        + sizeof(int)                   //this.quickSaveSelList
                        + sizeof(int)                   //this.quickSaveIndex
                        + sizeof(int)                   //padding2_3
                        + sizeof(int)                   //this.autoSaveDspList
                        + sizeof(int)                   //this.autoSaveSelList
                        + sizeof(int)                   //this.autoSaveIndex
                        + sizeof(int)                   //padding3_3
                        + this.nameByteSize;            //名前のバッファサイズ
            return iLength;
        }
        public override Byte[] ByteLength()
        {
            return BitConverter.GetBytes(Length());
        }

        //セーブデータは、暗号化と、検証用のチェックサムが必要
        public override byte[] WriteByte(out byte[] abyHashValue)
        {
            // Writes in Length's order, with namebuf written raw and no length prefix, and returns
            // the MD5 digest of the finished bytes through the out parameter.
            using (MemoryStream mstMemory = new MemoryStream())
            {
                using (BinaryWriter bwWriter = new BinaryWriter(mstMemory))
                {
                    bwWriter.Write(this.flgSaved);
                    bwWriter.Write(this.endRoll);
                    bwWriter.Write(this.padding0_1);
                    bwWriter.Write(this.padding0_2);
                    bwWriter.Write(this.saveDspList);
                    bwWriter.Write(this.saveSelList);
                    bwWriter.Write(this.saveContentAnchorPosY);
                    bwWriter.Write(this.quickSaveDspList);
                    bwWriter.Write(this.quickSaveSelList);
                    bwWriter.Write(this.quickSaveIndex);
                    bwWriter.Write(this.padding2_3);
                    bwWriter.Write(this.autoSaveDspList);
                    bwWriter.Write(this.autoSaveSelList);
                    bwWriter.Write(this.autoSaveIndex);
                    bwWriter.Write(this.padding3_3);
                    bwWriter.Write(this.namebuf);
                    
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
            // Reads back in the same order straight into the fields, with no checks. ReadBytes
            // returns fewer than nameByteSize bytes if the data ends early, so namebuf can come
            // back shorter.
            using (MemoryStream mstMemory = new MemoryStream(abyVal))
            {
                using (BinaryReader brReader = new BinaryReader(mstMemory))
                {
                    this.flgSaved = brReader.ReadBoolean();
                    this.endRoll = brReader.ReadBoolean();
                    this.padding0_1 = brReader.ReadBoolean();
                    this.padding0_2 = brReader.ReadBoolean();
                    this.saveDspList = brReader.ReadInt32();
                    this.saveSelList = brReader.ReadInt32();
                    this.saveContentAnchorPosY = brReader.ReadSingle();
                    this.quickSaveDspList = brReader.ReadInt32();
                    this.quickSaveSelList = brReader.ReadInt32();
                    this.quickSaveIndex = brReader.ReadInt32();
                    this.padding2_3 = brReader.ReadInt32();
                    this.autoSaveDspList = brReader.ReadInt32();
                    this.autoSaveSelList = brReader.ReadInt32();
                    this.autoSaveIndex = brReader.ReadInt32();
                    this.padding3_3 = brReader.ReadInt32();
                    this.namebuf = brReader.ReadBytes(this.nameByteSize);
                }
            }
        }
       /*--------------------------------
        * ユーティリティ　セーブ削除用にバックアップを作成
        * 上からコピーして置くかして、戻せるように
        */
       public PlayEnv SaveDeleteBackup()
       {
            // The backup carries only the flags, the regular save-screen position and a copy of
            // the name; its quick and auto save fields stay at constructor values.
            PlayEnv cSavePlayEnv = new PlayEnv(this.nameByteSize);

            cSavePlayEnv.flgSaved = this.flgSaved;
            cSavePlayEnv.endRoll = this.endRoll;
            cSavePlayEnv.padding0_1 = this.padding0_1;
            cSavePlayEnv.padding0_2 = this.padding0_2;
            cSavePlayEnv.saveDspList = this.saveDspList;
            cSavePlayEnv.saveSelList = this.saveSelList;
            cSavePlayEnv.saveContentAnchorPosY = this.saveContentAnchorPosY;
            cSavePlayEnv.nameByteSize = this.nameByteSize;
            int iLength = this.namebuf.Length;
            // Copies byte by byte so the backup does not share the name array with this object.
            for (int i = 0; i < iLength; i++)
            {
                cSavePlayEnv.namebuf[i] = this.namebuf[i];
            }
            return cSavePlayEnv;
        }
        /*--------------------------------
        * ユーティリティ　セーブ削除用で作ったバックアップを戻す
        * @param PlayEnv
        * @return なし
        */
        public void SaveDeleteRestore(PlayEnv cPlayEnv)
        {
            //中身変えて置換
            this.InitData();//<-- 一応初期化して

            // InitData above has reset every field, taking the quick and auto display positions
            // from QualalinGame; only the fields the backup carries are overwritten here.
            this.flgSaved = cPlayEnv.flgSaved;
            this.endRoll = cPlayEnv.endRoll;
            this.padding0_1 = cPlayEnv.padding0_1;
            this.padding0_2 = cPlayEnv.padding0_2;
            this.saveDspList = cPlayEnv.saveDspList;
            this.saveSelList = cPlayEnv.saveSelList;
            this.saveContentAnchorPosY = cPlayEnv.saveContentAnchorPosY;
            this.nameByteSize = cPlayEnv.nameByteSize;
            // Copies as many bytes as the backup holds into this object's existing array, which
            // must be at least that long.
            int iLength = cPlayEnv.namebuf.Length;
            for (int i = 0; i < iLength; i++)
            {
                this.namebuf[i] = cPlayEnv.namebuf[i];
            }
        }
        /* --------------------------------------------------------
        * Summary
        * NameToByte()、NameToString()を変えてアプリで扱うのは文字列で、
        * 保存するのはバイト
        */
        private void NameToByte(String szName, ref byte[] abyBuff)
        {
            // Encodes as UTF-8, copies the first nameByteSize bytes and zero-fills the rest;
            // abyBuff must be at least nameByteSize long. A longer name is cut at a byte boundary:
            // with 4 bytes, a name of two 3-byte characters keeps the first character and one byte
            // of the second.
            byte[] abyBytes = Encoding.UTF8.GetBytes(szName);
            int iLen = abyBytes.Length;

            for (int i = 0; i < nameByteSize; i++)
            {
                if (i < iLen)
                {
                    abyBuff[i] = abyBytes[i];
                }
                else
                {
                    abyBuff[i] = 0;
                }
            }
        }
        public void NameToByte(String szName)
        {
            // Fills namebuf in place through the ref overload.
            NameToByte(szName, ref this.namebuf);
        }
        public String NameToString()
        {
            // Decodes the whole buffer, so the zero fill after the name comes back as '\0'
            // characters at the end of the string.
            return Encoding.UTF8.GetString(this.namebuf);
        }
    }
}//namespace Qualalin.Game
