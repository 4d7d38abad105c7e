/*
 * Declares the binary form each save type supplies: Length gives the byte count, WriteByte returns
 * the bytes with their hash, and ReadByte reads them back.
 */
using System;
using UnityEngine;
using static Qualalin.Lib.Joycon;

namespace Qualalin.Game
{
    /* --------------------------------------------------------
    * Summary
    * バイナリのセーブ、ロードを各継承クラスが実装する
    */
    [Serializable]
    public abstract class SaveDataBase : GlobalSaveBase
    {
        public abstract int Max();
        public abstract int Length();
        public abstract Byte[] ByteLength();
        public abstract byte[] WriteByte(out byte[] abyHashValue);
        public abstract void ReadByte(byte[] abyBuf);
    }
}
//namespace end
