/*
 * Computes MD5 digests of files and strings and returns them as 32-character uppercase hexadecimal
 * text. Each public method first turns its input into bytes, either by reading the whole file or
 * by encoding the string with an encoding chosen by name or code page. It then passes those bytes
 * to the single private hashing helper and writes each of the 16 digest bytes as two hex digits.
 * No state is kept between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Common.Utilities
{
    public class Md5Crypter
    {
        #region Функции шифрования

        /// <summary>
        /// Hashes the UTF-8 bytes of the string, so for example "abc" yields
        /// 900150983CD24FB0D6963F7D28E17F72.
        /// </summary>
        public static string MD5OfStringUTF8(string str)
        {
            return MD5OfString(str, "UTF-8");
        }

        /// <summary>  
        /// Вычисление хеша MD5 по заданному файлу  
        /// </summary>  
        /// <param name="filename">Путь к файлу</param>  
        public static string MD5OfFile(string filename)
        {
            using (FileStream fileObj = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                // The buffer is sized to the whole file length and filled by a single read, so the
                // entire file is held in memory before hashing.
                Byte[] buffer = new Byte[fileObj.Length];
                BinaryReader br = new BinaryReader(fileObj);
                br.Read(buffer, 0, (int)fileObj.Length);
                Byte[] hash = CalculateMD5Hash(buffer);
                string MD5 = "";
                string temp = null;

                for (int i = 0; i < hash.Length; i++)
                {
                    // The "X" format drops leading zeros, for example byte 10 gives "A", and the
                    // next line pads it to "0A" so every byte adds exactly two characters.
                    temp = hash[i].ToString("X");
                    if (temp.Length == 1)
                        temp = "0" + temp;
                    MD5 += temp;
                }
                return MD5;
            }
        }

        /// <summary>  
        /// Вычисление хэша  
        /// </summary>  
        /// <param name="str">строка, для которой вычисляется хэш</param>  
        /// <param name="encodingName">Имя кодировки, например UTF8</param>  
        public static string MD5OfString(string str, string encodingName)
        {
            try
            {
                // GetEncoding throws for an unknown encoding name, and that exception is rethrown
                // to the caller by the catch below.
                Byte[] buffer = System.Text.Encoding.GetEncoding(encodingName).GetBytes(str);
                Byte[] hash = CalculateMD5Hash(buffer);

                string temp = null;
                string ret = "";
                for (int i = 0; i < hash.Length; i++)
                {
                    // "X2" already pads to two digits, for example byte 10 gives "0A".
                    temp = hash[i].ToString("X2");
                    if (temp.Length == 1)
                        temp = "0" + temp;
                    ret += temp;
                }
                return ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>  
        /// Вычисление хэша  
        /// </summary>  
        /// <param name="str">строка, для которой вычисляется хэш</param>  
        /// <param name="encodingCodepage">Кодовая страница, например 1200 - юникод</param>  
        public static string MD5OfString(string str, int encodingCodepage)
        {
            try
            {
                // The same text hashes differently under different code pages, for example 1200
                // (UTF-16) versus the UTF-8 overload.
                Byte[] buffer = System.Text.Encoding.GetEncoding(encodingCodepage).GetBytes(str);
                Byte[] hash = CalculateMD5Hash(buffer);

                string temp = null;
                string ret = "";
                for (int i = 0; i < hash.Length; i++)
                {
                    temp = hash[i].ToString("X2");
                    if (temp.Length == 1)
                        temp = "0" + temp;
                    ret += temp;
                }
                return ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A new provider is created on each call, and ComputeHash returns a 16-byte digest.
        /// </summary>
        private static byte[] CalculateMD5Hash(byte[] buffer)
        {
            return new MD5CryptoServiceProvider().ComputeHash(buffer);
        }
        #endregion
    }
}
