/*
 * Encrypts and decrypts strings with AES and exchanges the ciphertext as Base64 text. When Key is
 * set, the passphrase is padded with '0' or cut to 32 characters and turned into a 32-byte key;
 * the IV is kept as given. The public Encrypt and Decrypt check that the key and IV are present,
 * then pass raw bytes to private overloads that run a CryptoStream over a MemoryStream. Decryption
 * works only with the same passphrase and IV that were used to encrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Utilities
{
    /// <summary>
    /// 对称加密 & 解密
    /// </summary>
    public class AesCrypter
    {
        /// <summary>
        /// These are the derived key bytes. Only the Key setter assigns them, always as a 32-byte
        /// array.
        /// </summary>
        private byte[] _key;
        /// <summary>
        /// The passphrase is kept exactly as given so that the Key getter returns it unchanged.
        /// </summary>
        private string _keyText;
        /// <summary>
        /// 密钥向量 须与加密时所指定的一致
        /// </summary>
        public byte[] KeyIv { get; set; }
        /// <summary>
        /// 私钥
        /// </summary>
        public string Key
        {
            get { return _keyText; }
            set
            {
                // Setting the passphrase also rebuilds the key bytes, so both always match; a null
                // value throws here because StrTo32 reads its Length.
                _keyText = value;
                _key = StrTo32(_keyText);
            }
        }


        /// <summary>
        /// 构造初始化
        /// </summary>
        /// <param name="key">密钥</param>
        /// <param name="keyIv">密钥向量</param>
        public AesCrypter(string key, byte[] keyIv)
        {
            // The IV is not checked here. An IV of the wrong length fails only later, when it is
            // assigned to the Aes instance, because AES needs 16 bytes.
            KeyIv = keyIv;
            Key = key;
        }


        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string Encrypt(string message)
        {
            if (_key == null)
                throw new Exception("Key is null!");
            if (KeyIv == null)
                throw new Exception("IV is null!");
            // Only the ciphertext is Base64-encoded; the IV is not included, so the caller must
            // keep the IV separately in order to decrypt.
            return Convert.ToBase64String(Encrypt(message, _key, KeyIv));
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="encryptedString"></param>
        /// <returns></returns>
        public string Decrypt(string encryptedString)
        {
            if (_key == null)
                throw new Exception("Key is null!");
            if (KeyIv == null)
                throw new Exception("IV is null!");
            // Text that is not valid Base64 throws FormatException here, before any decryption
            // happens.
            byte[] data = Convert.FromBase64String(encryptedString);
            return Decrypt(data, _key, KeyIv);
        }


        #region 助手方法
        /// <summary>
        /// 把输入的字符串扩展或截取为32长度
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private byte[] StrTo32(string text)
        {
            // Characters are added one at a time until there are 32, then the string is cut. For
            // example, "abc" gets 29 '0' characters; a 40-character passphrase keeps its first 32;
            // an empty string becomes 32 '0' characters.
            while (true)
            {
                if (text.Length >= 32)
                {
                    text = text.Substring(0, 32);
                    break;
                }
                if (text.Length < 32)
                {
                    text = text + "0";
                }
            }
            // The 32 characters are UTF-8 encoded; non-ASCII characters give more than 32 bytes,
            // so the bytes are cut to the 32 that an AES-256 key takes.
            byte[] key = Encoding.UTF8.GetBytes(text);
            Array.Resize(ref key, 32);
            return key;
        }
        /// <summary>
        /// 已重载-加密将字符串
        /// </summary>
        /// <param name="plainText">输入的字符</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">密钥向量</param>
        /// <returns></returns>
        private byte[] Encrypt(string plainText, byte[] key, byte[] iv)
        {
            byte[] result = null;
            // An empty string is rejected as well as null, so empty text cannot be encrypted. The
            // message is passed as the parameter name of ArgumentNullException.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("需加密的文本不能为空");
            }
            if (key == null || key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (iv == null || iv.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }
            // Aes.Create uses CBC mode with PKCS7 padding by default, so the ciphertext is always
            // a multiple of 16 bytes. For example, 5 bytes of text give 16 bytes of ciphertext,
            // and 16 bytes of text give 32.
            using (var aesAlg = Aes.Create())
            {
                if (aesAlg != null)
                {
                    // A 32-byte key selects AES-256. Assigning an IV that is not 16 bytes throws
                    // CryptographicException.
                    aesAlg.Key = key;
                    aesAlg.IV = iv;
                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                    using (var msEncrypt = new MemoryStream())
                    {
                        using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            // Disposing the writer flushes it and closes the CryptoStream, which
                            // writes the final padded block. That is why ToArray is called only
                            // after this using block ends; reading earlier would lose the last
                            // block.
                            using (var swEncrypt = new StreamWriter(csEncrypt))
                            {
                                // The StreamWriter uses its default UTF-8 encoding, which matches
                                // the StreamReader used in Decrypt.
                                swEncrypt.Write(plainText);
                            }
                            result = msEncrypt.ToArray();
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 已重载-解密数据
        /// </summary>
        /// <param name="cipherBytes">密文</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">密钥向量</param>
        /// <returns></returns>
        private string Decrypt(byte[] cipherBytes, byte[] key, byte[] iv)
        {
            string result;
            // An empty Base64 string decodes to an empty array and is rejected here.
            if (cipherBytes == null || cipherBytes.Length <= 0)
            {
                throw new ArgumentNullException("The encrypted text should not be blank!");
            }
            if (key == null || key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (iv == null || iv.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }
            using (var aesAlg = Aes.Create())
            {
                if (aesAlg != null)
                {
                    aesAlg.Key = key;
                    aesAlg.IV = iv;
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                    using (var msDecrypt = new MemoryStream(cipherBytes))
                    {
                        using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (var srDecrypt = new StreamReader(csDecrypt))
                            {
                                // ReadToEnd pulls all the data through the decryptor. A wrong key
                                // or changed bytes usually fail the padding check and throw
                                // CryptographicException.
                                result = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
                else
                {
                    // Null is returned only when Aes.Create gives no instance.
                    result = null;
                }
            }
            return result;
        }

        #endregion
    }
}
