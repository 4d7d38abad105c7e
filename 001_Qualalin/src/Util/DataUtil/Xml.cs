/*
 * Saves objects as XML files and reads them back, optionally through Rijndael encryption with a
 * key and IV supplied by the caller. Writers compute a SHA-256 checksum of the finished file.
 * Readers given a non-empty checksum recompute it first and return default(T) on a mismatch or a
 * missing file. Every reader parses through CreateReader, which forbids DTDs and external
 * resolution. SerializeAndVbaFormat rewrites a plain saved file into a tab-indented layout with
 * explicit end tags.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.IO;

namespace Qualalin.Util.DataUtil
{

    public class Xml
    {
        /// <summary>
        /// 暗号化してXMLデータを保存する
        /// <para>
        ///  key・・・共通鍵。KeyGenerateかinCryptTool.exeで生成できる。
        /// </para>
        /// <para>
        ///  IV ・・・初期化ベクトル。共通鍵と同様。
        /// </para>
        /// </summary>
        public static T Serialize<T>(string filename, T data, byte[] key, byte[] IV, out string checksum)
        {
            string FULL_PATH = Cmn.GetFullPath(filename);

            // RijndaelManaged keeps its default block size, CBC mode and PKCS7 padding, so the key
            // and IV lengths must suit those defaults or CreateEncryptor throws.
            using (SymmetricAlgorithm aes = new RijndaelManaged())
            {
                //Create Encryptor
                ICryptoTransform encryptor = aes.CreateEncryptor(key, IV);

                // The CryptoStream must be disposed before the checksum is taken, because disposal
                // writes the final padded block to the file.
                using (FileStream fs = new FileStream(FULL_PATH, FileMode.Create))

                using (CryptoStream cs = new CryptoStream(fs, encryptor, CryptoStreamMode.Write))
                {
                    //XMLファイルで保存して
                    XmlSerializer serializer1 = new XmlSerializer(typeof(T));
                    serializer1.Serialize(cs, data);
                }

            }

            // The checksum covers the encrypted bytes on disk, not the XML text.
            checksum = CheckSum.Calc(filename);

            return data;
        }
        public static T Serialize<T>(string filename, T data, byte[] key, byte[] IV)
        {
            string checksum;
            return Serialize<T>(filename, data, key, IV, out checksum);
        }

        /// <summary>
        /// XMLデータを保存する
        /// </summary>
        public static T Serialize<T>(string filename, T data, out string checksum)
        {
            string FULL_PATH = Cmn.GetFullPath(filename);
            // Encoding.UTF8 makes the writer emit a byte-order mark, and append false overwrites
            // any existing file.
            using (StreamWriter sw = new StreamWriter(FULL_PATH, false, System.Text.Encoding.UTF8))
            {
                //XMLファイルで保存して
                XmlSerializer serializer1 = new XmlSerializer(typeof(T));
                serializer1.Serialize(sw, data);
            }

            checksum = CheckSum.Calc(filename);

            return data;
        }
        public static T Serialize<T>(string filename, T data)
        {
            string checksum;
            return Serialize<T>(filename, data, out checksum);
        }

        public static string SerializeAndVbaFormat<T>(string filename, T data)
        {
            string checksum;
            Serialize<T>(filename, data, out checksum);

            string[] lineBreak = new string[1] { "\r\n" };
            string[] splitChar = { "<", " ", "/", ">" };
            string[] lines = FileIO.Load(filename, "UTF-8").Split(lineBreak, System.StringSplitOptions.RemoveEmptyEntries);

            string ret = "";
            // The declaration line keeps its text with the encoding name upper-cased; the root
            // line is cut at its first space, dropping its attributes, e.g. <Root xmlns:xsi=...>
            // becomes <Root>.
            ret += lines[0].Replace("utf-8", "UTF-8") + "\r\n";
            ret += lines[1].Split(' ')[0] + ">\r\n";

            for (int i = 2; i < lines.Length; i++)
            {
                // Each pair of spaces becomes a tab, so the serializer's two-space indentation
                // becomes one tab per level.
                string data_1line = lines[i].Replace("  ", "\t").Replace("\n", "");
                // A line ending in " />" is rebuilt as an open and close tag pair from the first
                // piece left after splitting on '<', space, '/' and '>'.
                if (data_1line.EndsWith(" />"))
                {
                    string[] name = data_1line.Split(splitChar, System.StringSplitOptions.RemoveEmptyEntries);
                    data_1line = "<" + name[0] + "></" + name[0] + ">";
                }
                ret += data_1line  + "\r\n";
            }

            // The rewritten text replaces the file as UTF-8 without a byte-order mark, so the
            // checksum from the first save no longer matches and is discarded.
            FileIO.Save(filename, ret, "UTF-8");

            return ret;
        }

        //暗号化してあるXMLを読み込み
        public static T Deserialize<T>(string filename, byte[] key, byte[] IV, string checksum)
        {
            string FULL_PATH = Cmn.GetFullPath(filename);
            if (FileExist(FULL_PATH) == false)
                return default(T);

            // A null or empty checksum skips verification, and a mismatch returns default(T)
            // without decrypting.
            if(string.IsNullOrEmpty(checksum) == false && checksum != CheckSum.Calc(filename)) return default(T);

            using (SymmetricAlgorithm aes = new RijndaelManaged())
            {

                //Create Decryptor
                ICryptoTransform decryptor = aes.CreateDecryptor(key, IV);

                using (FileStream fs = new FileStream(FULL_PATH, FileMode.Open))
                using (CryptoStream cs = new CryptoStream(fs, decryptor, CryptoStreamMode.Read))
                {
                    XmlSerializer serializer1 = new XmlSerializer(typeof(T));
                    // Decryption and parse errors are not caught here and reach the caller.
                    return (T)serializer1.Deserialize(CreateReader(cs));
                }
            }

        }
        public static T Deserialize<T>(TextAsset textAsset, byte[] key, byte[] IV, string checksum)
        {
            if (textAsset == null)
                return default(T);

            using (SymmetricAlgorithm aes = new RijndaelManaged())
            {

                //Create Decryptor
                ICryptoTransform decryptor = aes.CreateDecryptor(key, IV);

                // The asset's raw bytes are decrypted in memory, so they must have been encrypted
                // with the same key and IV.
                using (MemoryStream st = new MemoryStream(textAsset.bytes))
                using (CryptoStream cs = new CryptoStream(st, decryptor, CryptoStreamMode.Read))
                {
                    XmlSerializer serializer1 = new XmlSerializer(typeof(T));
                    return (T)serializer1.Deserialize(CreateReader(cs));
                }
            }

        }

        //XMLを読み込み
        public static T Deserialize<T>(string filename, string checksum)
        {
            string FULL_PATH = Cmn.GetFullPath(filename);
            if (FileExist(FULL_PATH) == false)
                return default(T);

            if(string.IsNullOrEmpty(checksum) == false && checksum != CheckSum.Calc(filename)) return default(T);

            T ret = default(T);
            using (FileStream fs = new FileStream(FULL_PATH, FileMode.Open))
            {
                XmlSerializer serializer1 = new XmlSerializer(typeof(T));
                ret = (T)serializer1.Deserialize(CreateReader(fs));
            }
            return ret;
        }


        public static T Deserialize<T>(TextAsset textAsset, string checksum)
        {
            if (textAsset == null)
                return default(T);

            T ret;
            using (MemoryStream st = new MemoryStream(textAsset.bytes))
            {
                XmlSerializer serializer1 = new XmlSerializer(typeof(T));
                ret = (T)serializer1.Deserialize(CreateReader(st));
            }
            return ret;
        }

        public static T TableDeserialize<T>(string filename)
        {
            // Unlike the other readers, this one opens the filename as given, without
            // Cmn.GetFullPath, and checks no checksum.
            if (File.Exists(Path.GetFullPath(filename)) == false)
                return default(T);

            using (FileStream fs = new FileStream(filename, FileMode.Open))
            {
                XmlSerializer serializer1 = new XmlSerializer(typeof(T));
                return (T)serializer1.Deserialize(CreateReader(fs));
            }

        }

        public static bool FileExist(string filename) { return File.Exists(Cmn.GetFullPath(filename)); }

        private static XmlReader CreateReader(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // Prohibiting DTDs makes a document with a DOCTYPE fail to parse, and a null resolver
            // stops external entities or schemas from being fetched.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return XmlReader.Create(stream, settings);
        }

    }

    public class CheckSum
    {
        public static string Calc(string filename)
        {
            // The file is hashed as raw bytes, and the hash becomes 64 lower-case hex characters
            // once BitConverter's dashes are removed.
            var stream = new FileStream(Cmn.GetFullPath(filename), FileMode.Open);
            var sha256 = SHA256.Create();
            string hash = System.BitConverter.ToString(sha256.ComputeHash(stream)).ToLower().Replace("-", "");
            stream.Close();
            return hash;
        }
    }
}
