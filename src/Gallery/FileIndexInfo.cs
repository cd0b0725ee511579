/*
 * Pairs a file name with an integer position so that collections of these entries can be sorted by
 * position through the non-generic IComparable interface.
 */
using System;
using System.Linq;

namespace Common.Gallery
{
    public class FileIndexInfo : IComparable
    {
        int mIndex;
        string mFilename;

        public int Index
        {
            get { return mIndex; }
            set { mIndex = value; }
        }

        public string Filename
        {
            get { return mFilename; }
            set { mFilename = value; }
        }

        public FileIndexInfo(int index, string filename)
        {
            Index = index;
            Filename = filename;
        }

        /// <summary>
        /// Orders by Index alone and ignores Filename, so index 3 against index 5 gives -1 and
        /// equal indexes give 0. Any object that is not a FileIndexInfo, including null, also gives
        /// -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is FileIndexInfo)
            {
                FileIndexInfo otherEntry = (FileIndexInfo)obj;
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
