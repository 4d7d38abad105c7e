/*
 * Generates random strings (passwords, numeric IDs, placeholder names) and cleans or converts text
 * input. Passwords come from a cryptographic generator; numeric and name strings use
 * UnityEngine.Random.
 */
using System.Text;
using UnityEngine;

namespace Qualalin.Util
{
	/// <summary>
	/// 文字列ユーティリティ
	/// </summary>
	public static class StringUtil
    {
        private const string PASSWORD_CHARS = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string PASSWORD_NAMES = "あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめも";
        private const string UNIQID_CHARS = "0123456789";
        private const int USERID_LENGTH = 10;

        /// <summary>
        /// 0xFEE0, the distance from ASCII '!' (U+0021) to fullwidth '！' (U+FF01).
        /// </summary>
        private const int ConvertionConstant = 65248;

        public static string GeneratePassword(int length)
        {
            StringBuilder sb = new StringBuilder(length);
            // A new generator is created and disposed on each call.
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                var buf = new byte[4];
                for (int i = 0; i < length; i++)
                {
                    rng.GetBytes(buf);
                    // Four random bytes become a uint reduced modulo 62; a value of 100 gives
                    // index 38, which is 'C'.
                    int rndIdx = (int)(System.BitConverter.ToUInt32(buf, 0) % (uint)PASSWORD_CHARS.Length);
                    char chars = PASSWORD_CHARS[rndIdx];
                    sb.Append(chars);
                }
            }
            return sb.ToString();
        }

        public static string GenerateNumber(int length)
        {
            StringBuilder sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                // Range with int bounds excludes the upper bound, giving digits 0 to 9; leading
                // zeros are kept.
                int rndIdx = Random.Range(0, UNIQID_CHARS.Length);
                char chars = UNIQID_CHARS[rndIdx];
                sb.Append(chars);
            }
            return sb.ToString();
        }

        public static string GenerateUserID()
        {
            return GenerateNumber(USERID_LENGTH);
        }
        public static string GenerateUnitUniqID()
        {
            // Digit groups of 10, 2, 1 and 13 joined by hyphens, 29 characters in all.
            return GenerateUserID() + "-" + GenerateNumber(2) + "-" + GenerateNumber(1) + "-" + GenerateNumber(13);
        }

        /// <summary>擬似名作成</summary>
        public static string GenerateName(int length)
        {
            StringBuilder sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                // Each character comes from PASSWORD_NAMES, so the result has exactly length
                // characters.
                int rndIdx = Random.Range(0, PASSWORD_NAMES.Length);
                char chars = PASSWORD_NAMES[rndIdx];
                sb.Append(chars);
            }
            return sb.ToString();
        }

        /// <summary>制限文字列</summary>
        public static string CheckInputField(string szInput, int iLength)
        {
            // 入力文字を1文字ずつチェックする
            string szResult = "";
            // Null input throws here. Both halves of a surrogate pair are dropped, so emoji and
            // other characters outside the BMP vanish. Once iLength characters are kept, the rest
            // are skipped: with iLength 3, "ab" plus an emoji plus "c" gives "abc".
            for (int i = 0; i < szInput.Length; i++)
            {
                char oneText = szInput[i];

                //絵文字入力kill
                if (char.IsSurrogate(oneText)) continue;

                //制限文字数
                if (szResult.Length >= iLength) continue;

                szResult += oneText.ToString();
            }

            return szResult;
        }

        //半角文字列から全角文字列へ変換
        public static string ConvertToFullWidth(string halfWidthStr)
        {
            // Starts as null, so empty input returns null. Printable ASCII (0x21-0x7E) is shifted by
            // 65248: 'A' (0x41) becomes U+FF21; a space becomes the ideographic space U+3000. Other
            // characters are kept as they are.
            string fullWidthStr = null;

            for (int i = 0; i < halfWidthStr.Length; i++)
            {
                if (halfWidthStr[i] < 256)
                {
                    if (halfWidthStr[i] == '\xA5')  //変換するとエラー用
                    {
                        // Maps U+00A5 to the fullwidth yen sign U+FFE5 instead of shifting it.
                        fullWidthStr += "￥";
                    }
                    else if (halfWidthStr[i] == ' ')
                    {
                        fullWidthStr += "\u3000";
                    }
                    else if (halfWidthStr[i] < '!' || '~' < halfWidthStr[i])
                    {
                        fullWidthStr += halfWidthStr[i].ToString();
                    }
                    else
                    {
                        fullWidthStr += ((char)(halfWidthStr[i] + ConvertionConstant)).ToString();
                    }
                }
                else
                {
                    fullWidthStr += halfWidthStr[i].ToString();
                }
            }

            return fullWidthStr;
        }


    }//class
}//namespace
