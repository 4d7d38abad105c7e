/*
 * Keeps save data in two static byte buffers, one per SlotNo, and encrypts them to files under the
 * persistent data path. Callers copy data in with CopyToBuffer, or with SaveNonDialog, which calls
 * it first. SaveNonDialog writes the buffer as salt, IV and AES ciphertext, LoadNonDialog reverses
 * this into the same buffer, and GetDataBuff reads the data back out. The constructor sizes the
 * buffers, so it must run before any buffer method, and errorCode keeps the outcome of the last
 * Exists, save or load.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Qualalin.Lib;

namespace Qualalin.Lib
{
    /// <summary>
    /// 【警告】
    /// PC版に対応する場合は一部のコードに修正を加える必要がございます。
    /// 
    /// </summary>
    [System.Serializable]
    public class SaveLoad
    {
        public enum ErrorCode
        {
            None = 0,
            Parameter = 1,
            NotInitialized = 2,
            OutOfMemory = 3,
            Busy = 4,
            NotMounted = 5,
            Exists = 6,
            NotFound = 7,
            NoSpaceFS = 8,
            Internal = 9,
            MountFull = 10,
            Broken = 11,
            InvalidLoginUser = 12,
            NoPermission = 13,
            FingerprintMismatch = 14,
            BadMounted = 15,
            FileNotFound = 16,
            InvalidMountPointName = 17,
            UnknownError = 18,
            Exception = 19
        }

        public enum SlotNo
        {
            System = 0,
            Global = 1
        }

        public enum RunType
        {
            Startup = 0,
            FirstLoad,
            SaveSystem,
            SaveGlobal,
            LoadSystem,
            LoadGlobal,
            AutoSave,
            QuickSave
        }

        public string title;
        public string dirName;
        /// <summary>
        /// Forms the base of each file name; SavePath appends the slot number and ".enc".
        /// </summary>
        public string fileName = "savedata"; // PS4は小文字
        /// <summary>
        /// Feeds key derivation on both save and load, so a file only decrypts with the password it
        /// was saved with.
        /// </summary>
        private string password;

        public int systemDataSize { get; private set; }
        public int globalDataSize { get; private set; }
        public int globalDataMax { get; private set; }
        public int notesDataSize { get; private set; }

        /// <summary>
        /// Static and reassigned by each constructor call, so a newer SaveLoad replaces the buffers
        /// that every instance uses.
        /// </summary>
        public static byte[] systemDataBuff { get; private set; }
        public static byte[] globalDataBuff { get; private set; }

        private SaveLoad.RunType _runType;
        public SaveLoad.RunType runType { get { return _runType; } set { _runType = value; } }
        public string Password { get { return password; } set { password = value; } }
        /// <summary>
        /// LoadNonDialog sets this to 0 at the start and to the whole slot buffer length on
        /// success.
        /// </summary>
        public static int loadedSize = 0;
        private static SaveLoad.SlotNo loadedSlotNo = SaveLoad.SlotNo.System;
        public static string saveDataMountName_NSW = "SAVEDATA";
        public SaveLoad.ErrorCode errorCode { get; private set; }

        /// <summary>
        /// The Global buffer holds the notes first, then globalDataMax records of globalDataSize
        /// bytes each. For example, sizes 100, max 3 and notes 20 give 20 + 3*100 = 320 bytes, and
        /// record 2 starts at 20 + 200 = 220.
        /// </summary>
        public SaveLoad(int iSystemDataSize, int iGlobalDataSize, int iGlobalDataMax, int iNotesDataSize)
        {
            this.systemDataSize = iSystemDataSize;
            this.globalDataSize = iGlobalDataSize;
            this.globalDataMax = iGlobalDataMax;
            this.notesDataSize = iNotesDataSize;

            systemDataBuff = new byte[systemDataSize];
            globalDataBuff = new byte[(globalDataSize * globalDataMax) + notesDataSize];
        }

        public static void Initialize()
        {
            // ここにはPS4・NSWの初期化コードが入る
            return;
        }

        public static void Mount()
        {
            return;
        }

        public static void Polling()
        {
            return;
        }

        /// <summary>
        /// Zeroes the whole buffer of one slot; any other SlotNo value does nothing.
        /// </summary>
        public static void ClearDataBuff(SlotNo eSlotNo)
        {
            switch (eSlotNo)
            {
                case SlotNo.System:
                    Array.Clear(systemDataBuff, 0, systemDataBuff.Length);
                    break;
                case SlotNo.Global:
                    Array.Clear(globalDataBuff, 0, globalDataBuff.Length);
                    break;
            }
        }

        /// <summary>
        /// Returns the live static buffer, not a copy, so writes through it change what the next
        /// save encrypts; unknown slots give null.
        /// </summary>
        public byte[] GetDataBuff(SlotNo eSlotNo)
        {
            switch (eSlotNo)
            {
                default:
                    return null;
                case SlotNo.System:
                    return systemDataBuff;
                case SlotNo.Global:
                    return globalDataBuff;
            }
        }

        /// <summary>
        /// Returns a fresh copy instead: the whole System buffer, the notes area for Global index
        /// -1, or one record for any other index.
        /// </summary>
        public void GetDataBuff(out byte[] bytes, SlotNo eSlotNo, int iDataIndex)
        {
            switch (eSlotNo)
            {
                default:
                    bytes = null;
                    return;
                case SlotNo.System:
                    bytes = new byte[systemDataBuff.Length];
                    Array.Copy(systemDataBuff, bytes, bytes.Length);
                    return;
                case SlotNo.Global:
                    if (iDataIndex == -1)
                    {
                        bytes = new byte[notesDataSize];
                        Array.Copy(globalDataBuff, 0, bytes, 0, bytes.Length);
                        return;
                    }
                    bytes = new byte[globalDataSize];
                    // The record offset is notesDataSize + globalDataSize * index; an index
                    // outside 0..globalDataMax-1 puts the range beyond the buffer, and Array.Copy
                    // throws.
                    Array.Copy(globalDataBuff, notesDataSize + (globalDataSize * iDataIndex), bytes, 0, bytes.Length);
                    return;
            }
        }

        public static bool IsBusy()
        {
            return false;
        }

        public static bool IsDialogOpen()
        {
            return false;
        }

        private static string GetIconPath()
        {
            return ""; 
        }

        /// <summary>
        /// セーブデータファイルのパスはPS4、PC共通で下記パスで
        /// 作らせて頂きます。
        /// 
        /// ※ PS4のパスはそのまま変更できません。
        /// 
        /// </summary>
        /// <param name="szFileName"></param>
        /// <returns></returns>
        public static string GetSaveFilePath(string szFileName)
        {
            return string.Format("{0}/{1}", (object)Application.persistentDataPath, (object)szFileName);
        }

        private string SavePath(SaveLoad.SlotNo eSlotNo)
        {
            // For example, slot Global with fileName "savedata" gives persistentDataPath +
            // "/savedata1.enc".
            return GetSaveFilePath(this.fileName + ((int)eSlotNo).ToString()) + ".enc";
        }

        public SaveLoad.ErrorCode GetErrorCode(SaveLoad.SlotNo eSlotNo)
        {
            // Checks for the file without changing errorCode; when the file exists, it returns
            // whatever the last operation left.
            return !File.Exists(this.SavePath(eSlotNo)) ? SaveLoad.ErrorCode.NotFound : this.errorCode;
        }

        /// <summary>
        /// Unlike GetErrorCode, this stores the result in errorCode, so it overwrites the outcome
        /// of an earlier save or load.
        /// </summary>
        public SaveLoad.ErrorCode Exists(SaveLoad.SlotNo eSlotNo)
        {
            if (File.Exists(this.SavePath(eSlotNo)))
                this.errorCode = SaveLoad.ErrorCode.None;
            else
                this.errorCode = SaveLoad.ErrorCode.NotFound;
            return this.errorCode;
        }

        public void DeleteNonDialog(SaveLoad.SlotNo eSlotNo)
        {
        }

        /// <summary>
        /// Validates caller data and copies it into the slot buffer without touching disk. Arrays
        /// shorter than their area overwrite only its start and leave the older bytes after them.
        /// For Global, abyNote must be non-null and is written at offset 0 on every call.
        /// </summary>
        public bool CopyToBuffer(byte[] abyData, byte[] abyNote, SaveLoad.SlotNo eSlotNo, int iDataIndex)
        {
            if (abyData == null)
                return false;
            var bufSrc = this.GetDataBuff(eSlotNo);
            switch (eSlotNo)
            {
                default:
                    return false;
                case SaveLoad.SlotNo.System:
                    if (abyData.Length > this.systemDataSize)
                        return false;
                    Array.Copy(abyData, bufSrc, abyData.Length);
                    break;
                case SaveLoad.SlotNo.Global:
                    // Both checks come before any copy, so a false return leaves the buffer
                    // unchanged.
                    if (iDataIndex < 0 || iDataIndex >= this.globalDataMax)
                        return false;
                    if (abyNote.Length > this.notesDataSize || abyData.Length > this.globalDataSize)
                        return false;
                    Array.Copy(abyNote, 0, bufSrc, 0, abyNote.Length);
                    Array.Copy(abyData, 0, bufSrc, notesDataSize + (this.globalDataSize * iDataIndex), abyData.Length);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Writes the whole slot buffer, not only the part just copied, so every save of a slot
        /// rewrites all of its records.
        /// </summary>
        public bool SaveNonDialog(byte[] abyData, byte[] abyNote, SaveLoad.SlotNo eSlotNo, int iDataIndex)
        {
            if (!this.CopyToBuffer(abyData, abyNote, eSlotNo, iDataIndex))
                return false;

            // Setting UnknownError first means an exception from the file or crypto calls leaves
            // that code in place; None is set only after the streams close.
            errorCode = ErrorCode.UnknownError;
            string path = this.SavePath(eSlotNo);
            byte[] bytesToBeEncrypted = this.GetDataBuff(eSlotNo);
            byte[] saltBytes = new byte[16];

            using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                using (AesManaged aesManaged = new AesManaged())
                {
                    aesManaged.BlockSize = 128;
                    aesManaged.KeySize = 128;
                    aesManaged.Mode = CipherMode.CBC;
                    aesManaged.Padding = PaddingMode.PKCS7;

                    // Salt and IV is randomly generated each time, but is preprended to encrypted cipher text
                    // so that the same Salt and IV values can be used when decrypting.  
                    Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, 16);
                    saltBytes = new byte[16];
                    // The constructor picked a random 16-byte salt, which is kept so it can be
                    // stored in the file and the same key derived on load.
                    saltBytes = pdb.Salt;
                    // Derives a 128-bit key to match KeySize; LoadNonDialog calls GetBytes(16) the
                    // same way on the stored salt.
                    byte[] key = pdb.GetBytes(16);
                    aesManaged.Key = key;
                    aesManaged.GenerateIV();

                    ICryptoTransform transform = aesManaged.CreateEncryptor(aesManaged.Key, aesManaged.IV);

                    using (CryptoStream cryptoStream = new CryptoStream(fileStream, transform, CryptoStreamMode.Write))
                    {
                        // These are written straight to fileStream before any ciphertext, so the
                        // file begins with 16 salt bytes and then 16 IV bytes, the order
                        // LoadNonDialog reads them in.
                        fileStream.Write(saltBytes, 0, 16);
                        fileStream.Write(aesManaged.IV, 0, 16);
                        // Disposing the CryptoStream flushes the final block with PKCS7 padding,
                        // which always adds 1 to 16 bytes: a 320-byte buffer becomes 336 bytes of
                        // ciphertext and 368 bytes in the file.
                        cryptoStream.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
                    }
                }
            }

            errorCode = ErrorCode.None;
            return true;
        }

        /// <summary>
        /// Decrypts the whole slot file back into its slot buffer and returns the errorCode it also
        /// stores.
        /// </summary>
        public SaveLoad.ErrorCode LoadNonDialog(SaveLoad.SlotNo eSlotNo = SaveLoad.SlotNo.System, int iDataIndex = 0)
        {
            loadedSize = 0;
            // loadedSlotNo is recorded even when the load then fails.
            loadedSlotNo = eSlotNo;
            errorCode = ErrorCode.UnknownError;
            string path = this.SavePath(eSlotNo);
            byte[] bytesToBeDecrypted = this.GetDataBuff(eSlotNo);
            // Decrypts into a temporary array of the buffer's size, so a failed load leaves the
            // slot buffer as it was.
            byte[] decryptedBytes = new byte[bytesToBeDecrypted.Length];

            bool bError = true;
            // A missing file returns NotFound before any stream is opened.
            if (!File.Exists(path))
            {
                errorCode = ErrorCode.NotFound;
                return errorCode;
            }
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                using (AesManaged aesManaged = new AesManaged())
                {
                    aesManaged.BlockSize = 128;
                    aesManaged.KeySize = 128;
                    aesManaged.Mode = CipherMode.CBC;
                    aesManaged.Padding = PaddingMode.PKCS7;

                    // Salt and IV is randomly generated each time, but is preprended to encrypted cipher text
                    // so that the same Salt and IV values can be used when decrypting.  

                    byte[] salt;
                    byte[] iv = new byte[16];
                    salt = new byte[16];

                    // Reads back the 32-byte header in the order SaveNonDialog wrote it; the rest
                    // of the stream is ciphertext.
                    fileStream.Read(salt, 0, 16);
                    fileStream.Read(iv, 0, 16);
                    aesManaged.IV = iv;
                    Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, salt);

                    byte[] key = pdb.GetBytes(16);
                    aesManaged.Key = key;

                    ICryptoTransform transform = aesManaged.CreateDecryptor(aesManaged.Key, aesManaged.IV);

                    try
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(fileStream, transform, CryptoStreamMode.Read))
                        {
                            // Reads until the stream ends, since one Read may return a part only.
                            int total = 0, read;
                            // The loop stops when the stream ends or the array is full, since a
                            // read with a zero count returns 0; a shorter plaintext leaves the
                            // tail of decryptedBytes zero.
                            while ((read = cryptoStream.Read(decryptedBytes, total, decryptedBytes.Length - total)) > 0)
                                total += read;
                            bError = false;
                        }
                    }
                    catch (CryptographicException)
                    {
                    }
                }
            }
            // A wrong password or corrupted padding leaves bError set, so the load returns Broken.
            if (bError)
            {
                errorCode = ErrorCode.Broken;
                return errorCode;
            }
            // Copies the full array, so any bytes past the decrypted data overwrite the slot
            // buffer with zeros.
            Array.Copy(decryptedBytes, bytesToBeDecrypted, decryptedBytes.Length);

            // Reports the buffer length, not the count decrypted: 320 for the global buffer above,
            // even if the file held fewer bytes.
            loadedSize = decryptedBytes.Length;
            errorCode = ErrorCode.None;
            
            return errorCode;
        }
    }
}
