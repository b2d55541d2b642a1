// Stand-in for Unity's SystemInfo (facts about the device, from the machine).
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "standin-" + Environment.MachineName.ToLowerInvariant();
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }
}
