using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Common.Gallery
{
    /// <summary>
    /// Orders entries by Index alone; Filename plays no part in comparison.
    /// </summary>
    public class FileIndexInfo : IComparable
    {
        int mIndex;
        string mFilename;

        public int Index
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mIndex; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mIndex = value; }
        }

        public string Filename
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mFilename; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mFilename = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileIndexInfo(int index, string filename)
        {
            Index = index;
            Filename = filename;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(object obj)
        {
            // A null or non-FileIndexInfo argument returns -1, so this entry always sorts before
            // it.
            if (obj is FileIndexInfo)
            {
                FileIndexInfo otherEntry = (FileIndexInfo)obj;
                // Explicit comparisons rather than subtracting indexes, which would overflow for
                // values such as int.MinValue and 1.
                if (this.Index > otherEntry.Index)
                    return 1;
                if (this.Index == otherEntry.Index)
                    return 0;
                else
                    return -1;
            }

            return -1;
        }
    }
}
