/*
 * Tests GalleryShapeHelper's readers of XAML path data and image files, and the index ordering of
 * the gallery entry types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Gallery;
using Xunit;

namespace Common.Tests
{
    public class GalleryTests
    {
        [Fact]
        public void MetroStudioShape_IsTheTrimmedPathData_OrNullWithoutIt()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Canvas><Grid><Path Path.Data=\"  M0,0 L10,10 Z \" /></Grid></Canvas>");
            // The padding spaces around the path data are trimmed from the result.
            Assert.Equal("M0,0 L10,10 Z", GalleryShapeHelper.GetMetroStudioXamlShapeInfo(file));

            File.WriteAllText(file, "<Canvas><Grid><Path /></Grid></Canvas>");
            // A Path element without Path.Data gives null, not an empty string.
            Assert.Null(GalleryShapeHelper.GetMetroStudioXamlShapeInfo(file));
        }

        [Fact]
        public void ImageShape_IsTheFileAsBase64_AndAMissingFileThrows()
        {
            string file = Path.GetTempFileName();
            byte[] bytes = { 0x89, 0x50, 0x4E, 0x47, 0x00, 0xFF };
            File.WriteAllBytes(file, bytes);
            // The result equals the Base64 of the raw bytes written.
            Assert.Equal(Convert.ToBase64String(bytes), GalleryShapeHelper.GetImageShapeInfo(file));

            string missing = file + ".missing";
            // Assert.Throws matches the exact type, so the helper must throw Exception itself and
            // not a subclass.
            var ex = Assert.Throws<Exception>(() => GalleryShapeHelper.GetImageShapeInfo(missing));
            Assert.Equal("Couldn't load image " + missing, ex.Message);
        }

        [Fact]
        public void GalleryEntries_SortByIndex()
        {
            var files = new List<FileIndexInfo> { new FileIndexInfo(3, "c"), new FileIndexInfo(1, "a"), new FileIndexInfo(2, "b") };
            // The list starts out of order; sorting by the first constructor argument gives 1, 2,
            // 3, so the names come out a, b, c.
            files.Sort();
            Assert.Equal(new[] { "a", "b", "c" }, files.Select(f => f.Filename));

            var shapes = new List<ShapeIndexInfo> { new ShapeIndexInfo(2, "乙", "b", "M1"), new ShapeIndexInfo(1, "甲", "a", "M0") };
            shapes.Sort();
            // Sorted by the first argument, 1 before 2, which the third argument, NameEn, shows as
            // a then b.
            Assert.Equal(new[] { "a", "b" }, shapes.Select(s => s.NameEn));
        }
    }
}
