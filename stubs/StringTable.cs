// STAND-IN: the hidden string table that RecentFiles.GetString reads is not part of these
// files. It is not decoded and holds no text of ours: every id gives "_" + id, the names that
// the shipped RecentFiles.xml beside this file is written for.
namespace Common.Settings
{
    internal class StringTable
    {
        internal static string GetString(int id)
        {
            return "_" + id;
        }
    }
}
