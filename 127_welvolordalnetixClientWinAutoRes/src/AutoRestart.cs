using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace welvolor.dalnetix.Client.Win.AutoRestart {
    public class AutoRestart {
        /// <summary>
        /// Subscribes the given handler before any work runs, so failures in UpdateLoader and
        /// StartLoader reach the caller as events rather than exceptions.
        /// </summary>
        public AutoRestart(EventHandler<UnhandledExceptionEventArgs> exceptionoccurredhandler) {
            ExceptionOccurred += exceptionoccurredhandler;
        }

        /// <summary>
        /// Running loaders are stopped first so their files are not locked during the update. The
        /// loader is started even if the update failed, and the result only says whether the start
        /// succeeded.
        /// </summary>
        public bool Run() {
            KillAllLoaders();
            UpdateLoader();
            return StartLoader();
        }

        private void KillAllLoaders() {
            foreach (var lProcess in Process.GetProcessesByName(LOADER_PROCESSNAME)) {
                // Waiting for exit lets file locks clear before copying, and a failure for one
                // process is ignored.
                try { lProcess.Kill(); lProcess.WaitForExit(); } catch { }
            }
        }

        private void UpdateLoader() {
            try {
                var lCurrentFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                var lUpdateFilesFolder = Path.Combine(lCurrentFolder, "UpdateFiles");
                // If there is no pending UpdateFiles\Loader folder, nothing is moved.
                if (!Directory.Exists(Path.Combine(lUpdateFilesFolder, "Loader"))) return;

                MoveFolder(lUpdateFilesFolder, lCurrentFolder, "Loader");
            } catch (Exception e) { ExceptionOccurred?.Invoke(this, new UnhandledExceptionEventArgs(e, false)); }
        }

        private bool StartLoader() {
            try {
                var lCurrentFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                var lCurrentProcessName = Process.GetCurrentProcess().ProcessName;
                var lLoaderFile = Path.Combine(Path.Combine(lCurrentFolder, "Loader"), LOADER_PROCESSNAME + ".exe");
                if (!File.Exists(lLoaderFile)) {
                    ExceptionOccurred?.Invoke(this, new UnhandledExceptionEventArgs(new ApplicationException("StartLoader: " + lLoaderFile + " not found"), false));
                    return false;
                }
                // The install folder is quoted so a path with spaces stays one argument, and this
                // process's name follows it, e.g. "C:\App Dir" MyApp.
                var lSP = new Process {
                    StartInfo = {
                        FileName = lLoaderFile,
                        Arguments = "\"" + lCurrentFolder + "\" " + lCurrentProcessName,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        UseShellExecute = true
                    }
                };
                lSP.Start();
                return true;
            } catch (Exception e) {
                ExceptionOccurred?.Invoke(this, new UnhandledExceptionEventArgs(e, false));
                return false;
            }
        }

        private static void MoveFolder(string pSourceFolder, string pTargetFolder, string pSubFolder) {
            // A subfolder whose last name ends with _exclude is not copied, but the parent loop
            // still deletes it from the source.
            if (pSubFolder.EndsWith("_exclude")) return;
            Directory.CreateDirectory(pTargetFolder + @"\" + pSubFolder);
            // Child folders are merged depth-first, and each source child is deleted once it is
            // done. The top source folder itself is kept.
            foreach (var lFolder in Directory.GetDirectories(pSourceFolder + @"\" + pSubFolder)) {
                MoveFolder(pSourceFolder, pTargetFolder, pSubFolder + @"\" + new DirectoryInfo(lFolder).Name);
                Directory.Delete(lFolder, true);
            }
            foreach (var lFile in Directory.GetFiles(pSourceFolder + @"\" + pSubFolder)) {
                // Existing target files are overwritten, then the source file is removed so a
                // later run finds nothing left to move.
                File.Copy(lFile, pTargetFolder + @"\" + pSubFolder + @"\" + Path.GetFileName(lFile), true);
                File.Delete(lFile);
            }
        }

        /// <summary>
        /// Raised with IsTerminating false, because these errors are reported rather than rethrown.
        /// </summary>
        public event EventHandler<UnhandledExceptionEventArgs> ExceptionOccurred;

        /// <summary>
        /// Used to match process names when killing loaders and, with .exe added, to name the file
        /// to start.
        /// </summary>
        public static readonly string LOADER_PROCESSNAME = "welvolor.dalnetix.Client.Win.Loader";
    }
}
