using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Seltevan.Common.Utils
{
    /// <summary>
    /// Where the running process lives: as a plain executable inside a folder, or inside a packaged installation,
    /// and the per-user data folder under %LocalAppData% that is used in place of the folder beside the executable.
    /// </summary>
    /// <remarks>
    /// Detection uses <c>GetCurrentPackageFullName</c>, which answers only for processes with package identity.
    /// </remarks>
    public static class PackageInfo
    {
        private const int AppModelErrorNoPackage = 15700;
        private const int ErrorInsufficientBuffer = 122;

        /// <summary>
        /// Detected once on first use; the answer does not change for the life of the process.
        /// </summary>
        private static readonly Lazy<bool> _isPackaged = new Lazy<bool>(DetectPackage);

        /// <summary>
        /// Whether the process runs with package identity (or <see cref="IsSimulated">simulates it</see>); detected once.
        /// </summary>
        public static bool IsPackaged { get { return _isPackaged.Value; } }

        /// <summary>
        /// The application data folder: <i>%LocalAppData%\PRIVONOR\InceptionCRM</i>.
        /// </summary>
        public static string LocalDataRoot
        {
            // Always under the user's local application data folder, whether packaged or not.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PRIVONOR", "InceptionCRM"); }
        }

        /// <summary>
        /// The per-database folder for <paramref name="folder">this folder</paramref> under the application data folder.
        /// </summary>
        public static string GetDatabaseFolder(string folder, string database)
        {
            return Path.Combine(LocalDataRoot, folder, database);
        }

        /// <summary>
        /// When <c>true</c>, the process behaves as if it were packaged.
        /// </summary>
        public static bool IsSimulated { get { return false; } }

        private static bool DetectPackage()
        {
            // While IsSimulated is false this branch never returns early.
            if (IsSimulated) return true;
            // Packages exist only under Windows 8 and later, and only there the detection answers at all.
            if (!OperatingSystem.IsWindowsVersionAtLeast(6, 2, 0, 0)) return false;
            try
            {
                int lLength = 0;
                // Called with a zero length and no buffer only to learn whether a package name
                // exists.
                int lResult = GetCurrentPackageFullName(ref lLength, null);
                return lResult switch
                {
                    // The process has no package identity.
                    AppModelErrorNoPackage => false,
                    // Query mode: the process has identity, and the full name is (here) only of interest as a marker.
                    ErrorInsufficientBuffer => true,
                    _ => lLength > 0,
                };
            }
            catch (EntryPointNotFoundException)
            {
                // The entry point is missing on systems without package support, which counts as
                // not packaged.
                return false;
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetCurrentPackageFullName(ref int packageFullNameLength, char[] packageFullName);
    }
}
