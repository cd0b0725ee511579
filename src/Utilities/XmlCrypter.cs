/*
 * Wraps a string in an AES-encrypted, MD5-checked XML file and reads it back.
 * EncryptXmlStringAndSave can append a gallery marker to the text before encrypting it. It then
 * stores the base64 ciphertext and its MD5 under a root element built from the caller's header
 * markup, and can add a picture block. GetDecryptedStringFromXml reverses this: it checks the
 * header text and the MD5 before decrypting, and for galleries it verifies and strips the marker.
 * Both sides must use the same key, iv, root name and gallery flags.
 */
using System;
using System.Xml;
using Common.Exceptions;

namespace Common.Utilities
{
    public class XmlCrypter
    {
        public static void EncryptXmlStringAndSave(string xmlString, string fileHeaderString, string rootElementName, string key, byte[] iv, string saveFilename, long picSize = -1, string picBase64 = null, bool isGallery = false, bool isUserGallery = false)
        {
            string cipherTextBase64 = null;
            string checkString;
            string headerXmlString;

            XmlDocument doc;
            XmlElement checkSumElement;
            XmlElement picElement;


            AesCrypter aesCrypter = new AesCrypter(key, iv);
            string GalleryNodeName = "Gallery";
            if (isUserGallery)
                GalleryNodeName = "UserGallery";
            String newXMLString;
            if (isGallery)
            {
                // The marker goes at the end of the plaintext so the reader can check the file
                // kind after decrypting; the Trim below only removes whitespace before the text
                // and after the marker.
                newXMLString = xmlString + GalleryNodeName;
            }
            else
                newXMLString = xmlString;
            cipherTextBase64 = aesCrypter.Encrypt(newXMLString.Trim());
            // The checksum covers the base64 ciphertext, not the plaintext, so the reader can
            // check integrity before decrypting.
            checkString = Md5Crypter.MD5OfStringUTF8(cipherTextBase64);
            doc = new XmlDocument();
            // fileHeaderString is inserted as raw markup, so LoadXml throws if it is not
            // well-formed; the reader expects it to yield an md5fileHeader child whose text equals
            // the header string.
            headerXmlString = $"<{rootElementName}>{fileHeaderString}</{rootElementName}>";
            doc.LoadXml(headerXmlString);
            try
            {
                XmlNode node = doc[rootElementName];
                checkSumElement = doc.CreateElement("md5data");
                checkSumElement.InnerText = checkString;
                node.AppendChild(checkSumElement);
                checkSumElement = doc.CreateElement("data");
                checkSumElement.InnerText = cipherTextBase64;
                node.AppendChild(checkSumElement);
                // The picture block is written only when both a positive size and non-null data
                // are given; the reader never looks at it.
                if (picSize > 0 && picBase64 != null)
                {
                    picElement = doc.CreateElement("picture");
                    checkSumElement = doc.CreateElement("md5picSize");
                    checkSumElement.InnerText = picSize.ToString();
                    picElement.AppendChild(checkSumElement);
                    checkSumElement = doc.CreateElement("md5picBase64Data");
                    checkSumElement.InnerText = picBase64;
                    picElement.AppendChild(checkSumElement);
                    node.AppendChild(picElement);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + "A titkosított szöveg md5-össze nem volt beilleszthető az xml össze" +
                            "állításába");
            }
   
            //XMl doksi kimentése végleges fájlba
            try
            {
                doc.Save(saveFilename);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + "Sikertelen volt elmenteni a titkosított fájlt");
            }
        }

        public static string GetDecryptedStringFromXml(string filename, string fileHeaderString, 
            string rootElementName, string key, byte[] iv, bool isGallery = false, bool isUserGallery = false)
        {
            XmlDocument doc;
            string md5DataString;
            string fileTypeMark;
            string cipherTextBase64;
            string decryptedString;

            doc = new XmlDocument();
            // With no resolver, Load does not fetch external entities or DTDs that the file refers
            // to.
            doc.XmlResolver = null;

            //Fájl betöltése
            try
            {
                doc.Load(filename);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + "Sikertelen betölteni a fájlt");
            }
            // A missing root or child element makes the indexer return null, so this line throws
            // NullReferenceException rather than the header exception.
            if (!doc[rootElementName]["md5fileHeader"].InnerText.Trim().Equals(fileHeaderString))
                throw new Exception("A fájl fejléce nem egyezik");

            //Md5-os ellenőrzőösszeg kiolvasása
            md5DataString = doc[rootElementName]["md5data"].InnerText.Trim();
            cipherTextBase64 = doc[rootElementName]["data"].InnerText.Trim();
            if (!md5DataString.Equals(Md5Crypter.MD5OfStringUTF8(cipherTextBase64)))
            {
                throw (new Md5VerifyFailedException("Sikertelen az md5-ös ellenőrzés"));
            }
            //Kódfejtés
            AesCrypter aes = new AesCrypter(key , iv);
            decryptedString = aes.Decrypt(cipherTextBase64);
            if (!isGallery)
                return decryptedString;

            int markLength = (isUserGallery ? "UserGallery" : "Gallery").Length;
            // Math.Max keeps Substring valid when the plaintext is shorter than the marker; such
            // text then fails the comparison. Example: "abcGallery" with isUserGallery false gives
            // markLength 7, tail "Gallery", and returns "abc".
            fileTypeMark = decryptedString.Substring(Math.Max(0, decryptedString.Length - markLength));
            if (isUserGallery)
            {
                if (!fileTypeMark.Equals("UserGallery"))
                    throw new GalleryTypeWrongException(GalleryTypeWrongType.User, filename, "");
            }
            else if (!fileTypeMark.Equals("Gallery"))
                throw new GalleryTypeWrongException(GalleryTypeWrongType.System, filename, "");

            // This line is reached only after the tail matched, so the length is at least
            // markLength. Text "abcUserGallery" read with isUserGallery false also ends in
            // "Gallery" and returns "abcUser".
            return decryptedString.Substring(0, decryptedString.Length - markLength);
        }

    }
}
