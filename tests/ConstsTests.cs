/*
 * Checks that Consts.GetOSVersion returns a Common_ConstsOS_ key, and the Unknow key when running
 * on Unix.
 */
using System;
using Xunit;

namespace Common.Tests
{
    public class ConstsTests
    {
        [Fact]
        public void OSVersion_IsAKey_UnknownOffWindows()
        {
            string key = Consts.GetOSVersion();
            Assert.StartsWith("Common_ConstsOS_", key);
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Assert.Equal("Common_ConstsOS_Unknow", key);
        }
    }
}
