using System.Text;
using System.Xml;
using System.IO;

namespace Common.Utilities
{
    /// <summary>
    /// Класс с полезными функциями
    /// </summary>
    public class Utilities
    {
        
        /// <summary>
        /// Метод укорачивает строку до maxLen символов. В конце добавляется "..."
        /// </summary>
        /// <param name="str">Исходная строка</param>
        /// <param name="maxLen">Максимальная длина возвращаемой строки</param>
        /// <returns>Строка длиной не более maxLen</returns>
        public static string GetSimplifiedString(string str, int maxLen)
        {
            // Strings of four characters or fewer come back unchanged whatever maxLen is.
            if ((str == null) || str.Length <= 4)
            {
                return str;
            }
            if (str.Length <= maxLen)
            {
                return str;
            }
            StringBuilder sb = new StringBuilder();
            // Keeps maxLen - 3 characters so that adding "..." gives exactly maxLen, e.g. maxLen
            // 10 keeps 7; maxLen below 3 throws here.
            sb.Append(str.Substring(0, maxLen - 3));
            sb.Append("...");
            return sb.ToString();
        }
        /// <summary>
        /// Конвертирование xml-документа в строку с отступами
        /// </summary>
        public static string XmlToString(XmlDocument xmlDoc)
        {
            var mStream = new MemoryStream();
            var writer = new XmlTextWriter(mStream, null) { Formatting = Formatting.Indented };
            xmlDoc.Save(writer);

            StreamReader sr = new StreamReader(mStream, Encoding.UTF8);
            // After Save the stream sits at its end, so it is rewound before reading or nothing
            // would be read.
            mStream.Position = 0;
            string xmlString = sr.ReadToEnd();
            sr.Close();
            mStream.Close();
            return xmlString;
        }
    }
}
