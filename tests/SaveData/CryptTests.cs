/*
 * Round-trips bytes through Crypt.Aes and a string through Crypt.Xor with a password, checking the
 * encrypted form differs from the input and decryption restores it.
 */
using System.IO;
using System.Text;
using Qualalin.Util;
using Xunit;

namespace Qualalin.Tests.SaveData
{
    public class CryptTests : HostTest
    {
        [Fact]
        public void AesRoundTripRestoresTheBytes()
        {
            byte[] plain = Encoding.UTF8.GetBytes("セーブデータ 0123456789");
            Crypt.Aes.Encrypt(plain, out byte[] enc);
            Assert.NotEqual(plain, enc);
            Crypt.Aes.Decrypt(enc, out byte[] dec);
            // Only the first plain.Length bytes are compared, so the decrypted buffer may come
            // back longer than the input.
            Assert.Equal(plain, dec[..plain.Length]);
        }

        [Fact]
        public void XorStringRoundTripWithPassword()
        {
            byte[] enc = Crypt.Xor.EncryptStr("{\"a\":1}", "pw");
            Assert.NotEqual(Encoding.UTF8.GetBytes("{\"a\":1}"), enc);
            Assert.Equal("{\"a\":1}", Crypt.Xor.DecryptStr(enc, "pw"));
        }
    }
}
