using System;

namespace Common.Exceptions
{
    /// <summary>
    /// Which kind of gallery a file was expected to be.
    /// </summary>
    public enum GalleryTypeWrongType
    {
        User,
        System
    }

    /// <summary>
    /// Thrown when a gallery file does not carry the mark of the kind it is read as.
    /// </summary>
    public class GalleryTypeWrongException : Exception
    {
        public GalleryTypeWrongType Type { get; }
        public string Filename { get; }

        public GalleryTypeWrongException(GalleryTypeWrongType type, string filename, string message) : base(message)
        {
            Type = type;
            Filename = filename;
        }
    }
}
