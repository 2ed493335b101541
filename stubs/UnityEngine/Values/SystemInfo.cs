// Stand-in for the engine's SystemInfo (device facts; image-effect support the host may switch off).
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        // True by default; the host may set it to test the fallback.
        public static bool supportsImageEffects { get; set; } = true;

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string deviceModel
        {
            get { return "PC"; }
        }
    }
}
