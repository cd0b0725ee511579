/*
 * Tests AesCrypter round trips, Md5Crypter hashes of strings and files, and two string helpers in
 * Utilities.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Common.Utilities;
using Xunit;

namespace Common.Tests
{
    public class UtilitiesTests
    {
        private static readonly byte[] Iv = Encoding.ASCII.GetBytes("0123456789abcdef");

        [Fact]
        public void Aes_RoundTripsThroughBase64_AndRefusesAnEmptyMessage()
        {
            var crypter = new AesCrypter("secret", Iv);
            // Non-ASCII text must survive encryption and decryption by a second instance with the
            // same key and IV.
            string cipher = crypter.Encrypt("héllo wörld");
            Assert.Equal("héllo wörld", new AesCrypter("secret", Iv).Decrypt(cipher));
            // An empty message is refused with ArgumentNullException, not encrypted.
            Assert.Throws<ArgumentNullException>(() => crypter.Encrypt(""));

            // A non-ASCII key must also work.
            var chineseKey = new AesCrypter("中文密钥", Iv);
            Assert.Equal("你好", chineseKey.Decrypt(chineseKey.Encrypt("你好")));
        }

        [Fact]
        public void Md5_OfStringsAndFiles_IsUpperCaseHex()
        {
            // The well-known MD5 of "abc", as upper-case hex.
            const string abc = "900150983CD24FB0D6963F7D28E17F72";
            Assert.Equal(abc, Md5Crypter.MD5OfStringUTF8("abc"));
            // Code page 65001 is UTF-8, so this matches MD5OfStringUTF8.
            Assert.Equal(abc, Md5Crypter.MD5OfString("abc", 65001));
            // Code page 1200 is UTF-16LE, whose different bytes give a different hash.
            Assert.Equal("CE1473CF80C6B3FDA8E3DFC006ADC315", Md5Crypter.MD5OfString("abc", 1200));

            string file = Path.GetTempFileName();
            // WriteAllText writes UTF-8 without a BOM, so the file holds the same three bytes as
            // "abc".
            File.WriteAllText(file, "abc");
            Assert.Equal(abc, Md5Crypter.MD5OfFile(file));
        }

        [Fact]
        public void SimplifiedString_CutsToMaxLenWithDots()
        {
            // "Hello world" has 11 characters against a max of 8: five characters plus "..." makes
            // 8.
            Assert.Equal("Hello...", Utilities.Utilities.GetSimplifiedString("Hello world", 8));
            Assert.Equal("Hello", Utilities.Utilities.GetSimplifiedString("Hello", 8));
        }

        [Fact]
        public void XmlToString_IndentsTheDocument()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<a><b>x</b></a>");
            // CRLF is turned into LF so the check holds whatever newline XmlToString emits.
            Assert.Equal("<?xml version=\"1.0\"?>\n<a>\n  <b>x</b>\n</a>", Utilities.Utilities.XmlToString(doc).Replace("\r\n", "\n"));
        }
    }
}
