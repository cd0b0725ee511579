/*
 * Holds a shape's index, Chinese and English names and geometry string, and orders instances by
 * Index alone through the non-generic IComparable, so a sort puts them in index order; names and
 * geometry never affect the ordering.
 */
using System;
using System.Linq;

namespace Common.Gallery
{
    /// <summary>
    /// 图形索引信息(方便比较和排序
    /// </summary>
    public class ShapeIndexInfo : IComparable
    {
        /// <summary>
        /// 索引
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 中文
        /// </summary>
        public string NameZh { get; set; }
        /// <summary>
        /// 英文
        /// </summary>
        public string NameEn { get; set; }
        /// <summary>
        /// 图形string
        /// </summary>
        public string GeoString { get; set; }

        public ShapeIndexInfo(int index, string nameZh, string nameEn, string geoString)
        {
            this.Index = index;
            this.NameZh = nameZh;
            this.NameEn = nameEn;
            this.GeoString = geoString;
        }

        /// <summary>
        /// Compares only Index and returns 1, 0 or -1; for example, index 3 against index 5 gives
        /// -1, so 3 sorts first.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                // A null argument counts as smaller, so this instance sorts after null.
                return 1;
            }
            if (obj is ShapeIndexInfo)
            {
                ShapeIndexInfo otherInfo = (ShapeIndexInfo)obj;
                if (this.Index > otherInfo.Index)
                {
                    return 1;
                }
                else if (this.Index == otherInfo.Index)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                // Any object of another type makes this instance compare as smaller.
                return -1;
            }
        }
    }
}
