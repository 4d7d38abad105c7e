/*
 * Provides two reversible schemes. Aes encrypts byte arrays in memory with AES-256 in CBC mode,
 * and writes serialized objects to encrypted files and reads them back; it falls back to built-in
 * key strings when empty ones are given. Xor scrambles byte ranges in place with a repeating
 * password, leaves zero bytes alone and never creates new zeros, and adds string and file helpers
 * on top.
 */
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Text;
using Qualalin.Util.DataUtil;

namespace Qualalin.Util
{
    public class Crypt							// 暗号化クラス
    {

		// パスワード設定
		private static readonly string PasswordAes	= "YOUR_AES_IV_16CH";
		/// <summary>
		/// Default Xor password; its UTF-8 bytes are cycled over the buffer whenever a password is
		/// omitted or empty.
		/// </summary>
		private static readonly string PasswordXor	= "YOUR_XOR_KEY_16C";

		public class Aes
        {
            /// <summary>
            /// Default AES key, used by the byte-array methods and whenever szCryptKey is empty.
            /// </summary>
            private static readonly string EncryptKey = "YOUR_AES_KEY_32_CHARACTERS_HERE!";

			/// <summary>
			/// Picks the serializer for the generic methods: Bin uses DataContractSerializer and
			/// Xml uses XmlSerializer.
			/// </summary>
			public enum Type
            {
                Json = 0,
                Bin = 1,
                Xml = 2
            }

			//Aesで使用
			public static void Encrypt(byte[] src, out byte[] dst)
			{
				dst = null;
				using (RijndaelManaged aesManager = new RijndaelManaged())
				{
					aesManager.Padding = PaddingMode.PKCS7;
					aesManager.Mode = CipherMode.CBC;
					// AES-256 with 16-byte blocks. The key bytes given to CreateEncryptor must be
					// a length Rijndael accepts and the IV bytes must be 16 long, or the call
					// throws, and nothing here catches it.
					aesManager.KeySize = 256;
					aesManager.BlockSize = 128;

					// 暗号化キー配列,初期化ベクタは32byteで割り切れるバイト列を使う
					byte[] aesKeyArray = System.Text.Encoding.UTF8.GetBytes(EncryptKey);
					byte[] aesIvArray = System.Text.Encoding.UTF8.GetBytes(Crypt.PasswordAes);

					using (ICryptoTransform encryptTransform = aesManager.CreateEncryptor(aesKeyArray, aesIvArray))
					{
						using (MemoryStream msEncData = new MemoryStream())
						{
							using (CryptoStream csEncStream = new CryptoStream(msEncData, encryptTransform, CryptoStreamMode.Write))
							{
								// ストリーム生成、書き込み、終了処理
								csEncStream.Write(src, 0, src.Length);
								// Pads and writes the last block before the buffer is read. A
								// 20-byte input becomes 32 bytes, and a 16-byte input also becomes
								// 32, since PKCS7 always adds padding.
								csEncStream.FlushFinalBlock();

								// 暗号化したデータをbyte配列に格納
								dst = msEncData.ToArray();
							}
						}
					}
				}
			}

			// Aesで復号したデータを返す。
			public static void Decrypt(byte[] src, out byte[] dst)
			{
				// Sized to the ciphertext, which PKCS7 makes longer than the plaintext, so the
				// plain bytes fit. The bytes after them stay zero, and the count read is not
				// returned to the caller.
				dst = new byte[src.Length];
				using (RijndaelManaged aesManager = new RijndaelManaged())
				{
					aesManager.Padding = PaddingMode.PKCS7;
					aesManager.Mode = CipherMode.CBC;
					aesManager.KeySize = 256;
					aesManager.BlockSize = 128;

					// 復号キー配列,初期化ベクタは32byteで割り切れるバイト列を使う
					byte[] aesKeyArray = System.Text.Encoding.UTF8.GetBytes(EncryptKey);
					byte[] aesIvArray = System.Text.Encoding.UTF8.GetBytes(Crypt.PasswordAes);

					using (ICryptoTransform decryptTransform = aesManager.CreateDecryptor(aesKeyArray, aesIvArray))
					{
						using (MemoryStream msDecData = new MemoryStream(src))
						{
							using (CryptoStream csDecStream = new CryptoStream(msDecData, decryptTransform, CryptoStreamMode.Read))
							{
								// ストリーム生成 + 読み込み
								int total = 0, read;
								// Loops because a read may return fewer bytes than asked for; a
								// return of 0 means the stream, including padding removal, is
								// finished.
								while ((read = csDecStream.Read(dst, total, dst.Length - total)) > 0)
									total += read;
							}
						}
					}
				}
			}

			// 暗号化
			public static bool Encrypt<T>(Type eType, string szFullPath, T dataClass, string szCryptKey = "", string szPassword = "")
			{
				// szFullPath	: 暗号化ファイルを作成するためのフルパス
				// szCryptKey	: 暗号化キー
				// szPassword	: 暗号化時に使用するパスワード

				try
				{
					// Only empty strings select the defaults; null reaches GetBytes, which throws,
					// and the method returns false.
					if (szCryptKey == "")
						szCryptKey = EncryptKey;
					if (szPassword == "")
						szPassword = PasswordAes;

					// Mode, padding and sizes stay at the RijndaelManaged defaults (CBC, PKCS7,
					// 256-bit key, 128-bit block), which match the byte-array methods.
					using (var aes = new RijndaelManaged())	// System.Security.Cryptography名前空間に格納されている
					{
						byte[] baKeyArray = System.Text.Encoding.UTF8.GetBytes(szCryptKey);
						byte[] baIvArray = System.Text.Encoding.UTF8.GetBytes(szPassword);

						// 暗号化処理
						var encryptor = aes.CreateEncryptor(baKeyArray, baIvArray);

						// データの書き込み
						using (var fs = new FileStream(szFullPath, FileMode.Create))
						using (var cs = new CryptoStream(fs, encryptor, CryptoStreamMode.Write))
						{
							switch(eType)
							{
							case Type.Bin:
								var binSerializer = new DataContractSerializer(typeof(T));
								binSerializer.WriteObject(cs, dataClass);
								break;

							case Type.Xml:
								var XmlSerializer = new XmlSerializer(typeof(T));
								XmlSerializer.Serialize(cs, dataClass);
								break;

							case Type.Json:
								break;
							}
						}//using
					}
				}
				catch (System.Exception e)
				{
					// Any failure in key setup, file access or serialization returns false. If the
					// failure came after the file was opened, FileMode.Create has already emptied
					// any existing file.
					return false;
				}

				return true;
			}//Encrypt()

			// 復号化(※ 参照渡し)
			public static bool Decrypt<T>(Type eType, string szFullPath, ref T dataClass, string szCryptKey = "", string szPassword = "")
			{
				// szFullPath	: 暗号化ファイルのフルパス
				// szCryptKey	: 暗号化キー
				// szPassword	: 暗号化時に使用するパスワード

				try
				{
					if (szCryptKey == "")
						szCryptKey = EncryptKey;
					if (szPassword == "")
						szPassword = PasswordAes;

					using (var aes = new RijndaelManaged())
					{
						byte[] baKeyArray = System.Text.Encoding.UTF8.GetBytes(szCryptKey);
						byte[] baIvArray = System.Text.Encoding.UTF8.GetBytes(szPassword);

						// 復号化処理
						var decryptor = aes.CreateDecryptor(baKeyArray, baIvArray);

						// データの読み出し
						using (var fs = new FileStream(szFullPath, FileMode.Open, FileAccess.Read))
						using (var cs = new CryptoStream(fs, decryptor, CryptoStreamMode.Read))
						{
							switch(eType)
							{
							case Type.Bin:
								var binSerializer = new DataContractSerializer(typeof(T));
								// T must match the type the file was written with, or ReadObject
								// throws and false is returned.
								dataClass = (T)binSerializer.ReadObject(cs);
								break;

							case Type.Xml:
								var XmlSerializer = new XmlSerializer(typeof(T));
								// A file containing a DTD makes the reader throw, and no external
								// resources are resolved.
								var xmlSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
								using (var xmlReader = XmlReader.Create(cs, xmlSettings))
								{
									dataClass = (T)XmlSerializer.Deserialize(xmlReader);
								}
								break;

							case Type.Json:
								break;
							}
						}
					}

				}//try
				catch (System.Exception e)
				{
					// dataClass is left as passed in when the failure came before the assignment.
					return false;
				}

				return true;
			}//Decrypt()
		}//class Aes


		public class Xor
		{
			public static void Encrypt(byte[] buffer)
			{
				Encrypt(buffer, 0, buffer.Length, Crypt.PasswordXor);
			}

			public static void Encrypt(byte[] buffer, int offset, int count)
			{
				Encrypt(buffer, offset, count, Crypt.PasswordXor);
			}

			// Xorで使用
			public static void Encrypt(byte[] buffer, string szPassword)
			{
				Encrypt(buffer, 0, buffer.Length, szPassword);
			}

			public static byte[] EncryptStr(string szStr, string szPassword = "")
			{
				// エンコード
				byte[] buffer = Encoding.UTF8.GetBytes(szStr);

				// 暗号化
				Encrypt(buffer, 0, buffer.Length, string.IsNullOrEmpty(szPassword) ? Crypt.PasswordXor : szPassword);

				return buffer;
			}

			/// <summary>
			/// Returns an empty string on success and the exception text on failure, instead of
			/// throwing.
			/// </summary>
			public static string EncryptStrToFile(string szFileName, string szStr, string szPassword = "")
			{
				try
				{
					// エンコード
					byte[] buffer = Encoding.UTF8.GetBytes(szStr);

					// 暗号化
					Encrypt(buffer, 0, buffer.Length, string.IsNullOrEmpty(szPassword) ? Crypt.PasswordXor : szPassword);

					// ファイル保存
					using (FileStream fs = new FileStream(Cmn.GetFullPath(szFileName), FileMode.Create, FileAccess.Write))
					using (BinaryWriter bw = new BinaryWriter(fs))
					{
						// ファイル書きこみ
						bw.Write(buffer);
					}
				}
				catch (System.Exception e)
				{
					return e.ToString();
				}

				return "";
			}

			public static bool FileExist(string szFileName)
			{
				return File.Exists(Cmn.GetFullPath(szFileName));
			}

			// Xor暗号で暗号化
			public static void Encrypt(byte[] buffer, int offset, int count, string szPassword)
			{
				byte[] baPassword = System.Text.Encoding.UTF8.GetBytes(szPassword);
				// An empty password leaves the buffer untouched; a null string throws from
				// GetBytes before this check is reached.
				if (baPassword == null || baPassword.Length == 0)
					return;
				int nLenPassword = baPassword.Length;

				// The key byte is picked by the absolute index n, not by n - offset. With a 4-byte
				// password, index 5 uses key byte 1 whatever the offset, so Decrypt must be given
				// the same offset.
				for (int n = offset; n < offset + count; ++n)
				{
					// 0をそのままに
					if (buffer[n] == 0)
						continue;

					byte pass = baPassword[n % nLenPassword];
					// Example with pass 0x35: 0x41 becomes 0x74, while a byte of 0x35 would XOR to
					// 0 and is stored as 0x35 instead. Zero bytes stay zero, so the output has
					// zeros exactly where the input did.
					buffer[n] = (byte)(buffer[n] ^ pass);

					// 0になったら元に戻す(0を回避)
					if (buffer[n] == 0)
						buffer[n] = pass;
				}
			}

			public static void Decrypt(byte[] buffer)
			{
				Decrypt(buffer, 0, buffer.Length, Crypt.PasswordXor);
			}

			public static void Decrypt(byte[] buffer, int offset, int count)
			{
				Decrypt(buffer, offset, count, Crypt.PasswordXor);
			}

			// Xorで使用
			public static void Decrypt(byte[] buffer, string szPassword)
			{
				Decrypt(buffer, 0, buffer.Length, szPassword);
			}

			/// <summary>
			/// The buffer is decrypted in place before decoding, so the caller's bytes end up as
			/// plaintext.
			/// </summary>
			public static string DecryptStr(byte[] buffer, string szPassword = "")
			{
				// 複合
				Decrypt(buffer, 0, buffer.Length, string.IsNullOrEmpty(szPassword) ? Crypt.PasswordXor : szPassword);

				// デコード
				return Encoding.UTF8.GetString(buffer);
			}

			/// <summary>
			/// szResult is set only when the whole file has been read and decoded; the return value
			/// is empty on success and holds the exception text otherwise.
			/// </summary>
			public static string DecryptStrFromFile(string szFileName, ref string szResult, string szPassword = "")
			{
				try
				{
					// ファイル読みこみ
					using (FileStream fs = new FileStream(Cmn.GetFullPath(szFileName), FileMode.Open, FileAccess.Read))
					using (BinaryReader br = new BinaryReader(fs))
					{
						// バッファ生成
						byte[] buffer = br.ReadBytes((int)fs.Length);

						// 複合
						szResult = DecryptStr(buffer, szPassword);
					}
				}
				catch (System.Exception e)
				{
					return e.ToString();
				}

				return "";
			}

			// Xor暗号で複合
			public static void Decrypt(byte[] buffer, int offset, int count, string szPassword)
			{
				byte[] baPassword = System.Text.Encoding.UTF8.GetBytes(szPassword);
				if (baPassword == null || baPassword.Length == 0)
					return;
				int nLenPassword = baPassword.Length;

				for (int n = offset; n < offset + count; ++n)
				{
					// A byte equal to pass can only come from a plain byte equal to pass, because
					// Encrypt never XORs zeros, so it is kept: 0x35 stays 0x35, while 0x74 returns
					// to 0x41.
					byte pass = baPassword[n % nLenPassword];

					// 変化なしのものは処理しない
					if (buffer[n] == 0 || buffer[n] == pass)
						continue;

					buffer[n] = (byte)(buffer[n] ^ pass);
				}
			}//Decrypt()
		}//class Xor
    }	// class Crypt
}
