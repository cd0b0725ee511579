/*
 * Maps the platform and version numbers from Environment.OSVersion to a fixed key string such as
 * "Common_ConstsOS_Win7", rather than to a readable name. Any platform or version it does not
 * recognise, and any exception while reading them, gives the "Common_ConstsOS_Unknow" key. The
 * class also holds a public static tolerance value of 0.5.
 */
using System;

namespace Common
{
    public class Consts
    {
        /// <summary>
        /// The field is static and not readonly, so any code can change it at runtime, and every
        /// later reader sees the new value.
        /// </summary>
        public static double ToleranceOfSvg2Xaml = 0.5;
        /// <summary>
        /// Every branch assigns osVersion exactly once, so the result is never null. For example, a
        /// Win32NT platform with version 6.1 passes through the major switch to case 6, then the
        /// minor switch to case 1, and returns "Common_ConstsOS_Win7".
        /// </summary>
        public static string GetOSVersion()
        {
            string osVersion;
            try
            {
                var osInfo = Environment.OSVersion;
                // Only Win32Windows and Win32NT look at the version numbers; the other recognised
                // platforms map directly to one key each.
                switch (osInfo.Platform)
                {
                    case PlatformID.Win32S:
                        osVersion = "Common_ConstsOS_Win32S";
                        break;
                    case PlatformID.Win32Windows:
                        // The 9x family is told apart by the minor version alone (0, 10 or 90);
                        // its major number is never checked.
                        switch (osInfo.Version.Minor)
                        {
                            case 0:
                                osVersion = "Common_ConstsOS_Win95";
                                break;
                            case 10:
                                osVersion = "Common_ConstsOS_Win98";
                                break;
                            case 90:
                                osVersion = "Common_ConstsOS_WinMe";
                                break;
                            default:
                                osVersion = "Common_ConstsOS_Unknow";
                                break;
                        }
                        break;
                    case PlatformID.Win32NT:
                        // NT versions are chosen by the major number first, and only majors 5 and
                        // 6 also look at the minor number.
                        switch (osInfo.Version.Major)
                        {
                            case 3:
                                osVersion = "Common_ConstsOS_WinNT3";
                                break;
                            case 4:
                                osVersion = "Common_ConstsOS_WinNT4";
                                break;
                            case 5:
                                switch (osInfo.Version.Minor)
                                {
                                    case 0:
                                        osVersion = "Common_ConstsOS_Win2k";
                                        break;
                                    case 1:
                                        osVersion = "Common_ConstsOS_WinXP";
                                        break;
                                    case 2:
                                        osVersion = "Common_ConstsOS_Win2K3";
                                        break;
                                    default:
                                        osVersion = "Common_ConstsOS_Unknow";
                                        break;
                                }
                                break;
                            // For example, 6.2 gives the Win8 key and 6.3 the Win81 key, so the
                            // result depends on the version that Environment.OSVersion reports.
                            case 6:
                                switch (osInfo.Version.Minor)
                                {
                                    case 0:
                                        osVersion = "Common_ConstsOS_WinVista";
                                        break;
                                    case 1:
                                        osVersion = "Common_ConstsOS_Win7";
                                        break;
                                    case 2:
                                        osVersion = "Common_ConstsOS_Win8";
                                        break;
                                    case 3:
                                        osVersion = "Common_ConstsOS_Win81";
                                        break;
                                    default:
                                        osVersion = "Common_ConstsOS_Unknow";
                                        break;
                                }
                                break;
                            // Any version with major 10 matches here, whatever its minor or build
                            // number.
                            case 10:
                                osVersion = "Common_ConstsOS_Win10";
                                break;
                            default:
                                osVersion = "Common_ConstsOS_Unknow";
                                break;
                        }
                        break;
                    case PlatformID.WinCE:
                        osVersion = "Common_ConstsOS_WinCE";
                        break;
                    // Platforms outside the Windows families, such as Unix or MacOSX, fall through
                    // to the unknown key.
                    default:
                        osVersion = "Common_ConstsOS_Unknow";
                        break;
                }
            }
            catch (Exception)
            {
                // A failure reading the OS information is swallowed and reported as the unknown
                // key instead of being thrown to the caller.
                osVersion = "Common_ConstsOS_Unknow";
            }

            return osVersion;
        }
    }
}
