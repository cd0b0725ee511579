using System;

namespace Common.Exceptions
{
    /// <summary>
    /// Thrown when the MD5 stored in an encrypted file does not match its cipher text.
    /// </summary>
    public class Md5VerifyFailedException : Exception
    {
        public Md5VerifyFailedException(string message) : base(message)
        {
        }
    }
}
