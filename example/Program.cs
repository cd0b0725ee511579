/*
 * Hashes the file named by the single argument, records it in a per-user recent-files list copied
 * from the shipped RecentFiles.xml on first run, prints the list and the MD5, then stores the full
 * path encrypted in last-file.xml and reads it back. Exit code 2 means a wrong argument count, 1 a
 * failure that was printed and mailed, and 0 success.
 */
using System;
using System.IO;
using System.Text;
using Common.Net;
using Common.Settings;
using Common.Utilities;

namespace Example
{
    /// <summary>
    /// Uses Common on the file named on the command line: records it in the recent-files list,
    /// prints its MD5, and keeps its name in an encrypted XML file. A failing step is mailed as a
    /// crash report.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: Example.exe FILE");
                return 2;
            }
            string filename = Path.GetFullPath(args[0]);
            try
            {
                // Hashing comes first, so if it throws, the recent-files list is left unchanged.
                string md5 = Md5Crypter.MD5OfFile(filename);

                string dir = AppDomain.CurrentDomain.BaseDirectory;
                string settings = Path.Combine(dir, "RecentFiles.user.xml");
                // The copy is made only when missing, so entries from earlier runs survive.
                if (!File.Exists(settings))
                    File.Copy(Path.Combine(dir, "RecentFiles.xml"), settings);
                RecentFiles recentFiles = new RecentFiles(settings);
                recentFiles.InsertRecentFile(filename);
                Console.WriteLine("Recent files:");
                foreach (string recent in recentFiles.RecentFilesList)
                    Console.WriteLine("  " + recent);

                Console.WriteLine("MD5: " + md5);

                // These 16 ASCII bytes go to both the save and the read below; both calls must use
                // the same bytes.
                byte[] iv = Encoding.ASCII.GetBytes("example-iv-16byt");
                string saved = Path.Combine(dir, "last-file.xml");
                // The header element's text, EXAMPLE, must equal the header argument of the read
                // on the next line, or that read throws.
                XmlCrypter.EncryptXmlStringAndSave(filename, "<md5fileHeader>EXAMPLE</md5fileHeader>", "example", "example key", iv, saved);
                Console.WriteLine("Read back from " + saved + ": " +
                    XmlCrypter.GetDecryptedStringFromXml(saved, "EXAMPLE", "example", "example key", iv));
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed: " + ex.Message);
                // The exception is reported by mail, and the process still exits with code 1.
                Email.SendExceptionMail("example-user@mail.example", ex);
                Console.WriteLine("Crash report handed to the SMTP server named in Example.exe.config.");
                return 1;
            }
        }
    }
}
