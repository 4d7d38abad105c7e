/*
 * Exercises the save-data utilities through the files they leave under
 * Application.persistentDataPath. Each test writes by bare file name, and Full rebuilds the
 * absolute path so the test can read or tamper with the bytes directly. The tests cover encrypted
 * and plain XML with checksums, UTF-8 text files, typed AES files, Unix-time conversion and
 * formatting, input-field trimming, full-width conversion, generated ids, rounding, JSON fragments
 * and player prefs.
 */
using System;
using System.IO;
using System.Text;
using Qualalin.Util;
using Qualalin.Util.DataUtil;
using UnityEngine;
using Xunit;

namespace Qualalin.Tests.SaveData
{
    /// <summary>
    /// Plain public-field class that the XML and AES serializers turn into files and back.
    /// </summary>
    public class Record
    {
        public string Name;
        public int Score;
    }

    public class DataUtilTests : HostTest
    {
        /// <summary>
        /// A 32-byte key and a 16-byte IV, the sizes AES-256 with its 128-bit block takes.
        /// </summary>
        static readonly byte[] Key = Encoding.ASCII.GetBytes("0123456789abcdef0123456789abcdef");
        static readonly byte[] IV = Encoding.ASCII.GetBytes("fedcba9876543210");
        static string Full(string name) => Path.Combine(Application.persistentDataPath, name);

        [Fact]
        public void EncryptedXmlComesBackAndItsChecksumRefusesAChangedFile()
        {
            Xml.Serialize("record.xml", new Record { Name = "鈴花", Score = 12 }, Key, IV, out string sum);
            // The name must not appear in the written file, which shows the content was encrypted
            // and not stored as plain XML.
            Assert.DoesNotContain("鈴花", File.ReadAllText(Full("record.xml")));
            var back = Xml.Deserialize<Record>("record.xml", Key, IV, sum);
            Assert.Equal(("鈴花", 12), (back.Name, back.Score));

            var bytes = File.ReadAllBytes(Full("record.xml"));
            // Flipping one bit of the first byte changes the file but keeps its length, so the
            // checksum alone has to refuse it; Deserialize then returns null rather than throwing.
            bytes[0] ^= 1;
            File.WriteAllBytes(Full("record.xml"), bytes);
            Assert.Null(Xml.Deserialize<Record>("record.xml", Key, IV, sum));
            Assert.Null(Xml.Deserialize<Record>("missing.xml", Key, IV, null));

            Xml.Serialize("plain.xml", new Record { Name = "A", Score = 3 }, out string plainSum);
            Assert.Equal(64, plainSum.Length);
            Assert.Equal(3, Xml.Deserialize<Record>("plain.xml", plainSum).Score);
            File.AppendAllText(Full("plain.xml"), " ");
            Assert.Null(Xml.Deserialize<Record>("plain.xml", plainSum));
            // An empty checksum skips the check, so the file altered above still loads.
            Assert.Equal(3, Xml.Deserialize<Record>("plain.xml", "").Score);
        }

        [Fact]
        public void TextFilesAndTypedAesFilesRoundTrip()
        {
            Assert.True(FileIO.Save("memo.txt", "一行目\n二行目"));
            // These are the UTF-8 bytes of the first character with no byte-order mark in front,
            // so Save writes BOM-less UTF-8.
            Assert.Equal(new byte[] { 0xE4, 0xB8, 0x80 }, File.ReadAllBytes(Full("memo.txt"))[..3]);
            Assert.Equal("一行目\n二行目", FileIO.Load("memo.txt"));
            // A missing file loads as an empty string.
            Assert.Equal("", FileIO.Load("none.txt"));

            var path = Full("record.bin");
            Assert.True(Crypt.Aes.Encrypt(Crypt.Aes.Type.Bin, path, new Record { Name = "B", Score = 5 }));
            var rec = new Record();
            Assert.True(Crypt.Aes.Decrypt(Crypt.Aes.Type.Bin, path, ref rec));
            Assert.Equal(("B", 5), (rec.Name, rec.Score));
            Assert.True(Crypt.Aes.Encrypt(Crypt.Aes.Type.Xml, path, new Record { Name = "C", Score = 6 }));
            Assert.True(Crypt.Aes.Decrypt(Crypt.Aes.Type.Xml, path, ref rec));
            Assert.Equal(("C", 6), (rec.Name, rec.Score));
            // Decrypting with a different key string returns false instead of throwing.
            Assert.False(Crypt.Aes.Decrypt(Crypt.Aes.Type.Xml, path, ref rec, "ffffffffffffffffffffffffffffffff"));
            Assert.False(Crypt.Aes.Decrypt(Crypt.Aes.Type.Xml, Full("none.bin"), ref rec));
        }

        [Fact]
        public void DatesNamesAndInputChecks()
        {
            var when = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Local);
            long unix = Date.DateTimeToUnixTime(when);
            // A Local-kind time, so the conversion has to apply the machine's offset, which
            // DateTimeOffset applies as well.
            Assert.Equal(new DateTimeOffset(when).ToUnixTimeSeconds(), unix);
            Assert.Equal(when, Date.UnixTimeToDateTime(unix));
            Assert.Equal("2020/01/02 03:04:05", Date.Format(unix));
            // Zero, negative and empty input all format as empty strings.
            Assert.Equal(("", "", ""), (Date.Format(0L), Date.Format(-5), Date.Format("")));
            Assert.Equal((0L, 0L, 77L), (Date.ToLong("x1"), Date.ToLong(null), Date.ToLong("77")));

            // The emoji is dropped before counting, so "ab" and two kanji fill the limit of 4 and
            // "xyz" is cut.
            Assert.Equal("ab鈴花", StringUtil.CheckInputField("ab\U0001F600鈴花xyz", 4));
            Assert.Equal("", StringUtil.CheckInputField("abc", 0));
            // The space becomes U+3000, and ASCII letters, digits and the yen sign become
            // full-width, while é and the kanji pass unchanged.
            Assert.Equal("Ａ１\u3000é￥漢", StringUtil.ConvertToFullWidth("A1 é\xA5漢"));
            var pw = StringUtil.GeneratePassword(40);
            Assert.Matches("^[0-9a-zA-Z]{40}$", pw);
            Assert.Matches("^[0-9]{10}-[0-9]{2}-[0-9]-[0-9]{13}$", StringUtil.GenerateUnitUniqID());

            // 57 rounds up to 64, while 0 and 16 stay as they are; with 4 as the second argument,
            // 5 becomes 8.
            Assert.Equal((64, 0, 16, 8), (SysUtility.bound(57), SysUtility.bound(0), SysUtility.bound(16), SysUtility.bound(5, 4)));
            // Passing true leaves off the trailing comma, and the number is written unquoted.
            Assert.Equal("\"a\":\"b\",\"n\":3", SysUtility.ToJsonFormat("a", "b") + SysUtility.ToJsonFormat("n", 3, true));
            // Parsing the output as real JSON checks that quotes, backslashes and newlines get
            // escaped.
            var json = System.Text.Json.JsonDocument.Parse("{" + SysUtility.ToJsonFormat("v", "a\"b\\c\n") + SysUtility.ToJsonFormat("n", 3, true) + "}").RootElement;
            Assert.Equal(("a\"b\\c\n", 3), (json.GetProperty("v").GetString(), json.GetProperty("n").GetInt32()));
            PlayerPrefUtil.SetInt("LanguageSelect", 2);
            // A key that was never set returns the given default.
            Assert.Equal((2, -1), (PlayerPrefUtil.GetInt("LanguageSelect", -1), PlayerPrefUtil.GetInt("Other", -1)));
        }
    }
}
