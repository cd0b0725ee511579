/*
 * Exercises RecentFiles against temporary copies of the shipped settings file: ordering, the size
 * limit, clearing, persistence and recovery from an unreadable file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.Settings;
using Xunit;

namespace Common.Tests
{
    public class RecentFilesTests
    {
        /// <summary>
        /// A fresh temp copy for each test keeps tests from sharing a settings file.
        /// </summary>
        private static string CopyOfShippedSettings()
        {
            string file = Path.GetTempFileName();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RecentFiles.xml"), file, true);
            return file;
        }

        [Fact]
        public void InsertAndDelete_KeepTheListNewestLast_InTheSettingsFile()
        {
            string settings = CopyOfShippedSettings();
            var recent = new RecentFiles(settings);
            recent.InsertRecentFile("/a.xaml");
            recent.InsertRecentFile("/b.xaml");
            recent.InsertRecentFile("/c.xaml");
            // Re-inserting /a moves it to the newest end: a,b,c becomes b,c,a, and deleting b
            // leaves c,a.
            recent.InsertRecentFile("/a.xaml");
            recent.DeleteRecentFile("/b.xaml");

            // A new instance reads the file, so the expected order proves the changes were saved.
            var reopened = new RecentFiles(settings);
            reopened.ReadRecentFilesList();
            Assert.Equal(new[] { "/c.xaml", "/a.xaml" }, reopened.RecentFilesList);
        }

        [Fact]
        public void Insert_DropsTheOldestPastThirtySix()
        {
            var recent = new RecentFiles(CopyOfShippedSettings());
            // Thirty-seven inserts against a limit of 36 drop /f0, the oldest, leaving /f1 to
            // /f36.
            for (int i = 0; i < 37; i++)
                recent.InsertRecentFile("/f" + i);

            recent.ReadRecentFilesList();
            Assert.Equal(Enumerable.Range(1, 36).Select(i => "/f" + i), recent.RecentFilesList);
        }

        [Fact]
        public void Clean_BlanksEveryStoredEntry()
        {
            string settings = CopyOfShippedSettings();
            var recent = new RecentFiles(settings);
            recent.InsertRecentFile("/a.xaml");
            recent.InsertRecentFile("/b.xaml");
            // Clearing must remove the paths from the file text as well as empty the in-memory
            // list.
            recent.CleanRecentFileList();

            string text = File.ReadAllText(settings);
            Assert.DoesNotContain("/a.xaml", text);
            Assert.DoesNotContain("/b.xaml", text);
            Assert.Empty(recent.RecentFilesList);
        }

        [Fact]
        public void Constructor_ReplacesAnUnreadableSettingsFileWithTheDefault()
        {
            // The default's path is the one the constructor builds from its string table.
            string name = (string)typeof(RecentFiles).GetMethod("GetString", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { 1300 });
            // The name is appended to the current directory with no separator added.
            string defaults = Environment.CurrentDirectory + name;
            File.Copy(CopyOfShippedSettings(), defaults, true);
            string settings = Path.GetTempFileName();
            // Invalid XML, so the constructor falls back to the default copied above.
            File.WriteAllText(settings, "<broken");
            try
            {
                var recent = new RecentFiles(settings);
                recent.InsertRecentFile("/a.xaml");
                Assert.Equal(new[] { "/a.xaml" }, recent.RecentFilesList);
            }
            finally
            {
                // Removed in finally so the default file is gone even when an assertion fails.
                File.Delete(defaults);
            }
        }
    }
}
