/*
 * Round-trips text through XmlCrypter's encrypted XML files and checks each way a read is refused:
 * wrong header, altered MD5, or a gallery read as the wrong kind.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Common.Exceptions;
using Common.Utilities;
using Xunit;

namespace Common.Tests
{
    public class XmlCrypterTests
    {
        /// <summary>
        /// The element text SHAPES1 is the header that Read passes back to
        /// GetDecryptedStringFromXml.
        /// </summary>
        private const string Header = "<md5fileHeader>SHAPES1</md5fileHeader>";
        private const string Key = "gallery key";
        private static readonly byte[] Iv = Encoding.ASCII.GetBytes("fedcba9876543210");

        private static string Save(string text, bool isGallery = false, bool isUserGallery = false)
        {
            string file = Path.GetTempFileName();
            // "AQID" is the picture data; the first test finds it under
            // root/picture/md5picBase64Data.
            XmlCrypter.EncryptXmlStringAndSave(text, Header, "root", Key, Iv, file, 3, "AQID", isGallery, isUserGallery);
            return file;
        }

        private static string Read(string file, bool isGallery = false, bool isUserGallery = false)
        {
            return XmlCrypter.GetDecryptedStringFromXml(file, "SHAPES1", "root", Key, Iv, isGallery, isUserGallery);
        }

        [Fact]
        public void SavedFile_ReadsBack_AndKeepsThePicture()
        {
            string file = Save("<shapes><s>M0,0</s></shapes>");
            Assert.Equal("<shapes><s>M0,0</s></shapes>", Read(file));

            var doc = new XmlDocument();
            doc.Load(file);
            Assert.Equal("AQID", doc.SelectSingleNode("root/picture/md5picBase64Data").InnerText);
        }

        [Fact]
        public void Read_ChecksHeaderAndMd5()
        {
            string file = Save("text");
            // A header that differs from the saved one throws exactly Exception.
            Assert.Throws<Exception>(() => XmlCrypter.GetDecryptedStringFromXml(file, "OTHER", "root", Key, Iv));

            var doc = new XmlDocument();
            doc.Load(file);
            // The stored hash is replaced with 32 zeros, so it no longer matches the cipher text
            // and the read throws Md5VerifyFailedException.
            doc.SelectSingleNode("root/md5data").InnerText = new string('0', 32);
            doc.Save(file);
            Assert.Throws<Md5VerifyFailedException>(() => Read(file));
        }

        [Fact]
        public void Galleries_ReadBackWithTheirOwnKind_AndRefuseTheWrongOne()
        {
            // A system gallery reads back as a system gallery, and a user gallery as a user
            // gallery.
            Assert.Equal("<shapes/>", Read(Save("<shapes/>", true), true));
            Assert.Equal("<shapes/>", Read(Save("<shapes/>", true, true), true, true));

            // A file saved without the gallery flag and read as a system gallery is refused with
            // type System.
            var plain = Assert.Throws<GalleryTypeWrongException>(() => Read(Save("<a/>"), true));
            Assert.Equal(GalleryTypeWrongType.System, plain.Type);
            // A system gallery read as a user gallery is refused with type User.
            var system = Assert.Throws<GalleryTypeWrongException>(() => Read(Save("<shapes/>", true), true, true));
            Assert.Equal(GalleryTypeWrongType.User, system.Type);
        }
    }
}
