// Stand-in for SevenZipSharp's SevenZip.SevenZipBase (the 7-Zip library wrapper), which is not served.
// The stand-in extracts in managed code (SharpCompress), so the native 7z library path it is given is
// only kept.
namespace SevenZip
{
    public abstract class SevenZipBase
    {
        private static string _libraryPath;

        /// <summary>
        /// Keeps the path of the native 7z library; extraction here does not load it.
        /// </summary>
        public static void SetLibraryPath(string libraryPath)
        {
            _libraryPath = libraryPath;
        }
    }
}
