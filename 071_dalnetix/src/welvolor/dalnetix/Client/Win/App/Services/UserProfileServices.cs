/*
 * Wraps BinaryDataServices for user-profile file operations and re-raises its progress through its
 * own event type, which adds a delete operation and a Failed flag. Each operation creates a fresh
 * BinaryDataServices, subscribes the forwarding handler, and brackets the inner call with its own
 * 0 and 100 events, so listeners see the inner milestones between two outer ones. The downloads
 * first fetch the server CRC and skip the transfer when an existing local file already matches it.
 * After a transfer they accept the file only if its CRC matches. DownloadFileAsync runs the
 * blocking download on a background task and shows an error box on failure. On success it opens
 * the file, or selects it in Explorer when Shift is held.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.Common.Utils;
using Dalnetix.Core;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using System.Windows.Forms;
using WebClient.Mobile.Queries.Sync;

namespace welvolor.dalnetix.Client.Win.App.Services
{
    public class UserProfileServices
    {
        /// <summary>
        /// Static logger shared by all instances, tagged with this class.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<UserProfileServices>();

        /// <summary>
        /// A separate type from the BinaryDataServices args of the same name.
        /// OnBinaryDataOperationProgressChangedHandler translates the inner type into this one.
        /// </summary>
        public class BinaryDataOperationProgressChangedEventArgs : EventArgs
        {
            public enum OperationEnum
            {
                None,
                UploadBinaryData,
                DownloadBinaryData,
                /// <summary>
                /// Only this class's DeleteBinaryData raises it, because the inner service raises
                /// no events for deletes.
                /// </summary>
                DeleteBinaryData
            }

            public OperationEnum Operation { get; set; }

            public Guid FileId { get; set; }

            public string FilePath { get; set; }

            public int PercentComplete { get; set; }

            /// <summary>
            /// Set to true only on the two failure paths of DownloadFileAsync; every other event
            /// leaves it false.
            /// </summary>
            public bool Failed { get; set; }

            public BinaryDataOperationProgressChangedEventArgs(OperationEnum pOperation, Guid pFileId, string pFilePath, int pPercentComplete)
            {
                Operation = pOperation;
                FileId = pFileId;
                FilePath = pFilePath;
                PercentComplete = pPercentComplete;
            }
        }

        public event EventHandler<BinaryDataOperationProgressChangedEventArgs> BinaryDataOperationProgressChanged;

        /// <summary>
        /// Raises the event synchronously on the calling thread; with no subscribers, nothing
        /// happens.
        /// </summary>
        protected void OnBinaryDataOperationProgressChanged(BinaryDataOperationProgressChangedEventArgs e)
        {
            if (BinaryDataOperationProgressChanged != null)
            {
                BinaryDataOperationProgressChanged(this, e);
            }
        }

        /// <summary>
        /// No suggested name is passed, so the server receives the local file name. Listeners see
        /// this method's 0, then the forwarded inner 0/30/100 (none if the file is missing), then
        /// this method's 100.
        /// </summary>
        public bool UploadBinaryData(Guid pFileId, string pFilePath)
        {
            var binaryDataServices = new BinaryDataServices();
            // The forwarding handler re-raises the inner progress through this instance's event.
            binaryDataServices.BinaryDataOperationProgressChanged += OnBinaryDataOperationProgressChangedHandler;

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.UploadBinaryData, pFileId, pFilePath, 0));

            var result = binaryDataServices.UploadBinaryData(pFileId, pFilePath);

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.UploadBinaryData, pFileId, pFilePath, 100));

            return result;
        }

        /// <summary>
        /// The inner delete raises no progress, so the 0 and 100 events here are the only ones. The
        /// result is false both on a server refusal and on a logged error.
        /// </summary>
        public bool DeleteBinaryData(Guid pFileId, string userName)
        {
            var binaryDataServices = new BinaryDataServices();
            binaryDataServices.BinaryDataOperationProgressChanged += OnBinaryDataOperationProgressChangedHandler;

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DeleteBinaryData, pFileId, null, 0));

            var result = binaryDataServices.DeleteBinaryData(pFileId);

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DeleteBinaryData, pFileId, null, 100));

            return result;
        }

        /// <summary>
        /// Attempts to download the given file to the given folder with the given name.
        /// </summary>
        /// <returns>Null if the file was not downloaded correctly - a local path otherwise.</returns>
        public async Task<string> DownloadBinaryDataAsync(Guid pFileId, string pOutFilePath)
        {
            var binaryDataServices = new BinaryDataServices();
            binaryDataServices.BinaryDataOperationProgressChanged += OnBinaryDataOperationProgressChangedHandler;

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, 0));

            // The server metadata is fetched first; its Crc is used both for the up-to-date check
            // and for verifying the download.
            var info = await binaryDataServices.GetBinaryFileInfoAsync(pFileId);

            // An existing file whose CRC matches returns at once without a transfer. A file that
            // does not match is downloaded over the same path.
            if (File.Exists(pOutFilePath))
            {
                var fileCrc = Utilities.CalculateCRC(pOutFilePath);
                if (info.Crc == fileCrc)
                {
                    OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, 100));

                    return pOutFilePath;
                }
            }
            else
            {
                // When no file exists at the path, only its file name is kept and placed in the
                // export folder, or "C:\" if none is set. For example, "D:\docs\a.pdf" with export
                // folder "E:\exp" becomes "E:\exp\a.pdf", so the returned path can differ from the
                // argument.
                pOutFilePath = Path.Combine(AppSession.Instance.SystemInfo.Values.ExportFolder ?? @"C:\", Path.GetFileName(pOutFilePath));
            }

            // A failed transfer ends with a 100 event and a null result.
            if (!await binaryDataServices.DownloadBinaryDataAsync(pFileId, pOutFilePath))
            {
                OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, 100));

                return null;
            }

            var crc = Utilities.CalculateCRC(pOutFilePath);

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, 100));

            // Returns null when the downloaded file's CRC differs from the server value; the file
            // itself stays on disk.
            return info.Crc == crc ? pOutFilePath : null;
        }

        /// <summary>
        /// The blocking counterpart of DownloadBinaryDataAsync. It writes to the path exactly as
        /// given, without redirecting to the export folder, and returns a bool instead of a path.
        /// </summary>
        private bool DownloadBinaryData(Guid pFileId, string pOutFilePath)
        {
            var binaryDataServices = new BinaryDataServices();
            binaryDataServices.BinaryDataOperationProgressChanged += OnBinaryDataOperationProgressChangedHandler;

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, 0));

            // The blocking info call lets proxy exceptions through; in DownloadFileAsync they
            // reach its catch block.
            var info = binaryDataServices.GetBinaryFileInfo(pFileId);

            if (File.Exists(pOutFilePath))
            {
                var fileCrc = Utilities.CalculateCRC(pOutFilePath);
                if (info.Crc == fileCrc)
                {
                    OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, 100));

                    return true;
                }
            }

            if (!binaryDataServices.DownloadBinaryData(pFileId, pOutFilePath))
            {
                OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, 100));

                return false;
            }

            var crc = Utilities.CalculateCRC(pOutFilePath);

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, 100));

            // False here covers a CRC mismatch after a successful transfer.
            return info.Crc == crc;
        }

        /// <summary>
        /// Builds a new outer args object for each inner event, keeping the id, path and
        /// percentage, so listeners get a snapshot rather than the inner object that is later
        /// mutated. Events with other operations are dropped.
        /// </summary>
        private void OnBinaryDataOperationProgressChangedHandler(object sender, BinaryDataServices.BinaryDataOperationProgressChangedEventArgs e)
        {
            switch (e.Operation)
            {
                case BinaryDataServices.BinaryDataOperationProgressChangedEventArgs.OperationEnum.UploadBinaryData:
                    OnBinaryDataOperationProgressChanged(
                        new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.UploadBinaryData, e.FileId, e.FilePath, e.PercentComplete));
                    break;
                case BinaryDataServices.BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData:
                    OnBinaryDataOperationProgressChanged(
                        new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, e.FileId, e.FilePath, e.PercentComplete));
                    break;
            }
        }

        /// <summary>
        /// Returns void and does not hand back the started task, so callers cannot await the
        /// download or observe exceptions from the open step.
        /// </summary>
        public static void DownloadFileAsync(Guid id, string name, bool open = true, EventHandler<BinaryDataOperationProgressChangedEventArgs> progressChanged = null)
        {
            Task.Factory.StartNew(() =>
            {
                // A new instance per call keeps the caller's handler subscription limited to this
                // one download.
                var services = new UserProfileServices();

                if (progressChanged != null)
                {
                    services.BinaryDataOperationProgressChanged += progressChanged;
                }

                // Always targets the export folder, or "C:\", with only the file name part of
                // name; e.g. "sub\report.pdf" becomes "<export>\report.pdf".
                var filePath = Path.Combine(AppSession.Instance.SystemInfo.Values.ExportFolder ?? @"C:\", Path.GetFileName(name));
                try
                {
                    // False covers both a failed transfer and a CRC mismatch.
                    if (!services.DownloadBinaryData(id, filePath))
                    {
                        // The message box blocks until it is dismissed, so on this path the Failed
                        // event is raised only after the user closes it. The catch path raises the
                        // event first.
                        AppMessageBox.Show(string.Format(SharedStringsHelper.Text("UP_cantDownloadile", "Unable to download the file '{0}' "), name), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        services.OnBinaryDataOperationProgressChanged(
                            new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, id, filePath, 0)
                            {
                                Failed = true
                            });
                        // This return skips the open step. The catch path returns as well, so an
                        // exception also skips the open step.
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged with its own message as the template.
                    Log.Error(ex, ex.Message);

                    services.OnBinaryDataOperationProgressChanged(
                        new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, id, filePath, 0)
                        {
                            Failed = true
                        });

                    AppMessageBox.Show(string.Format(SharedStringsHelper.Text("UP_cantDownloadile", "Unable to download the file '{0}' "), name), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    // Runs on the success path and on both returns, so the caller's handler is
                    // removed before the open step.
                    if (progressChanged != null)
                    {
                        services.BinaryDataOperationProgressChanged -= progressChanged;
                    }
                }

                if (open)
                {
                    // Reads the keyboard state at the moment the download finishes, not when it
                    // was requested.
                    if (Control.ModifierKeys == Keys.Shift)
                    {
                        ShellHelper.SelectFileInWindowsExplorer(filePath);
                    }
                    else
                    {
                        CommonGuiServices.OpenFile(filePath);
                    }
                }
            });
        }

        /// <summary>
        /// Gets the binary file info.
        /// </summary>
        public static BinaryFileInfo GetBinaryFileInfo(Guid pFileId)
        {
            // Uses a new service per call; exceptions from the lookup reach the caller.
            var binaryDataServices = new BinaryDataServices();
            return binaryDataServices.GetBinaryFileInfo(pFileId);
        }
    }
}
