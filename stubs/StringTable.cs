// STAND-IN: the hidden string table that RecentFiles.GetString reads is not part of these
// files. It is not decoded and holds no text of ours: every id gives "_" + id, the names that
// the shipped RecentFiles.xml beside this file is written for.
namespace ajmFtx6HaDBtHoZFtC
{
    internal class uiymb2S43UaElRIk6j
    {
        internal static string IEE9RLommh(int id)
        {
            return "_" + id;
        }
    }
}
