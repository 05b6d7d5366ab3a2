using System;
using System.Diagnostics;
using System.IO;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Hands files, folders and links to the Windows shell, which opens each with the program
    /// registered for it (a document in its editor, a folder in Explorer, a web or mailto link in the
    /// browser or mail client).
    /// </summary>
    public static class ShellHelper
    {
        /// <summary>
        /// Opens <paramref name="path"/> (a file, a folder, or a link such as "https://..." or
        /// "mailto:...") with its associated program. Nothing is done for an empty path; a failure to
        /// start the program is thrown to the caller.
        /// </summary>
        public static void OpenFile(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return;

            using var process = Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        /// <summary>
        /// Opens an Explorer window on the folder of <paramref name="filePath"/> with that file
        /// selected. A file that does not exist opens its folder instead, when the folder exists.
        /// </summary>
        public static void SelectFileInWindowsExplorer(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                return;

            var fullPath = Path.GetFullPath(filePath);
            if (File.Exists(fullPath) || Directory.Exists(fullPath))
            {
                using var process = Process.Start(new ProcessStartInfo("explorer.exe", $"/select,\"{fullPath}\"")
                {
                    UseShellExecute = true
                });
                return;
            }

            var folder = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                OpenFile(folder);
        }
    }
}
