// STAND-IN for the UACHelper library, which wraps Windows' User Account Control and is served by
// no registry. Here "elevated" means running as root, and there is no elevation to ask for:
// StartElevated simply starts the process.
using System;
using System.Diagnostics;

namespace UACHelper
{
    public static class UACHelper
    {
        [System.Runtime.InteropServices.DllImport("libc")]
        static extern uint geteuid();

        /// <summary>
        /// True when the process runs as root.
        /// </summary>
        public static bool IsElevated
        {
            get { return Environment.OSVersion.Platform == PlatformID.Unix && geteuid() == 0; }
        }

        public static Process StartElevated(ProcessStartInfo startInfo)
        {
            return Process.Start(startInfo);
        }
    }
}
