/*
 * Deletes, uploads, downloads and looks up metadata for server-stored binary files through
 * "Sync/..." REST routes, in blocking and async forms, using a proxy that is created lazily by
 * BaseServerProxy.GetProxy on first use. Upload and download report progress through the
 * BinaryDataOperationProgressChanged event at fixed milestones. Upload reports 0, 30 and 100.
 * Download scales the transfer into 0–70, then reports 70 once the transfer ends and 100 once the
 * file is in place. A download first writes to a ".tmp" sibling of the target, then either
 * decompresses it into the target or moves it over the target. Delete and upload turn exceptions
 * into a logged false, download catches only transfer errors, and info lookups let exceptions
 * through.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using PRIVONOR.Core.Query;
using Welvolor.Dalnetix.Common;
using Welvolor.Helper.Compression;
using WebClient.Mobile.Queries.Sync;

namespace welvolor.dalnetix.Client.Win.App.Services
{
    /// <summary>
    /// Being used for binary data operations like upload, download etc.
    /// </summary>
    public class BinaryDataServices
    {
        /// <summary>
        /// One static logger is shared by all instances and tagged with this class as its source
        /// context.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<BinaryDataServices>();

        /// <summary>
        /// Holds the proxy obtained from BaseServerProxy
        /// </summary>
        private readonly Lazy<MobileProxy> _proxy = new Lazy<MobileProxy>(BaseServerProxy.GetProxy);

        /// <summary>
        /// Event payload for upload and download progress. The download methods create one instance
        /// and mutate it for every event they raise, so a handler that keeps the reference will see
        /// its PercentComplete change afterwards.
        /// </summary>
        public class BinaryDataOperationProgressChangedEventArgs : EventArgs
        {
            public enum OperationEnum
            {
                /// <summary>
                /// No method in this class raises an event with None.
                /// </summary>
                None,
                UploadBinaryData,
                DownloadBinaryData
            }

            public OperationEnum Operation { get; set; }

            public Guid FileId { get; set; }

            public string FilePath { get; set; }

            /// <summary>
            /// Always in the range 0–100 here; it is set to 0, 30, 70 or 100, or to the scaled
            /// download progress.
            /// </summary>
            public int PercentComplete { get; set; }

            public BinaryDataOperationProgressChangedEventArgs(OperationEnum pOperation, Guid pFileId, string pFilePath, int pPercentComplete)
            {
                Operation = pOperation;
                FileId = pFileId;
                FilePath = pFilePath;
                PercentComplete = pPercentComplete;
            }
        }

        /// <summary>
        /// Raised when upload/download operations start or progress
        /// </summary>
        public event EventHandler<BinaryDataOperationProgressChangedEventArgs> BinaryDataOperationProgressChanged;

        /// <summary>
        /// Handlers run synchronously inside the calling method. With no subscribers, nothing
        /// happens.
        /// </summary>
        protected void OnBinaryDataOperationProgressChanged(BinaryDataOperationProgressChangedEventArgs e)
        {
            BinaryDataOperationProgressChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Deletes the binary data of a file given the file id.
        /// </summary>
        /// <param name="pFileId">The p file id.</param>
        public bool DeleteBinaryData(Guid pFileId)
        {
            try
            {
                // Any exception is logged and becomes false, so the caller cannot tell a server
                // refusal from a failed call.
                return _proxy.Value.CallRestService<bool>("Sync/DeleteBinary", new IdQuery(pFileId));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to delete binary data");
                return false;
            }
        }

        /// <summary>
        /// Deletes the binary data of a file given the file id.
        /// </summary>
        /// <param name="fileId">The p file id.</param>
        public async ValueTask<bool> DeleteBinaryDataAsync(Guid fileId)
        {
            try
            {
                // Same error handling as DeleteBinaryData: any exception is logged and reported as
                // false.
                return await _proxy.Value.CallRestServiceAsync<bool>("Sync/DeleteBinary", new IdQuery(fileId));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to delete binary data");
                return false;
            }
        }

        /// <summary>
        /// Uploads the binary data of a file given the file id.
        /// </summary>
        /// <param name="pFileId">file id</param>
        /// <param name="pFilePath">binary data path</param>
        public bool UploadBinaryData(Guid pFileId, string pFilePath, string suggestedFileName = null)
        {
            // A missing file returns false before any progress event, so listeners get neither a
            // start nor an end event.
            if (!System.IO.File.Exists(pFilePath))
            {
                return false;
            }

            var percentComplete = 0;

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.UploadBinaryData, pFileId, pFilePath, percentComplete));

            // The whole file is read into memory and sent as one request, so memory use grows with
            // the file size.
            var binaryData = System.IO.File.ReadAllBytes(pFilePath);

            // 30 is a fixed milestone after the read. No progress is reported while the request
            // itself runs.
            percentComplete = 30;

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.UploadBinaryData, pFileId, pFilePath, percentComplete));

            // The server-side name defaults to the last segment of the local path, e.g.
            // "C:\tmp\a.pdf" gives "a.pdf".
            var fileName = suggestedFileName ?? Path.GetFileName(pFilePath);

            var query = new UploadBinaryQuery
            {
                Id = pFileId,
                Filename = fileName,
                Data = binaryData
            };

            bool result;
            try
            {
                result = _proxy.Value.CallRestService<bool>("Sync/UploadBinary", query);
            }
            catch (Exception ex)
            {
                // On failure the result is false, but the 100 event below is still raised, so
                // listeners see an end event either way.
                Log.Error(ex, "Unable to upload binary data '{pFilePath}' Id='{pFileId}'", pFilePath, pFileId);
                result = false;
            }

            percentComplete = 100;

            OnBinaryDataOperationProgressChanged(new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.UploadBinaryData, pFileId, pFilePath, percentComplete));

            return result;
        }

        /// <summary>
        /// Download data by file id.
        /// </summary>
        /// <param name="pFileId">The p file id.</param>
        /// <param name="pOutFilePath">The p out file path.</param>
        public bool DownloadBinaryData(Guid pFileId, string pOutFilePath)
        {
            var percentComplete = 0;

            // This single args object is reused and mutated for every later event of this
            // download.
            var changedArgs = new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, percentComplete);
            OnBinaryDataOperationProgressChanged(changedArgs);

            // Creates the target folder if needed; an existing folder is not an error.
            Directory.CreateDirectory(Path.GetDirectoryName(pOutFilePath)!);

            // The transfer writes to a sibling file, e.g. "D:\out\a.pdf.tmp", so an existing
            // target is only replaced after the transfer has succeeded.
            var tmpLocalPath = pOutFilePath + ".tmp";
            try
            {
                // Wait blocks the calling thread until the transfer ends. A faulted task makes
                // Wait throw an AggregateException, which the catch below handles.
                _proxy.Value.DownloadData("Sync/GetBinary", new IdQuery(pFileId), tmpLocalPath, null, progress =>
                {
                    // Maps transfer progress onto 0–70 and truncates it: a reported 50 becomes 35,
                    // and 99.9 becomes 69.
                    changedArgs.PercentComplete = (int)(progress * 0.7);
                    OnBinaryDataOperationProgressChanged(changedArgs);
                }).Wait();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to download binary file");
                // Reports 100 on failure so that progress listeners still see an end event.
                changedArgs.PercentComplete = 100;
                OnBinaryDataOperationProgressChanged(changedArgs);
                return false;
            }

            changedArgs.PercentComplete = 70;
            OnBinaryDataOperationProgressChanged(changedArgs);

            // Bzip content is decompressed into the target. Other content replaces the target
            // through delete and move, because File.Move throws when the destination exists;
            // File.Delete does not throw for an absent file.
            if (ZipHelper.IsBzip(tmpLocalPath))
            {
                ZipHelper.DecompressFile(tmpLocalPath, pOutFilePath, true);
            }
            else
            {
                System.IO.File.Delete(pOutFilePath);
                System.IO.File.Move(tmpLocalPath, pOutFilePath);
            }

            changedArgs.PercentComplete = 100;
            OnBinaryDataOperationProgressChanged(changedArgs);

            // True means the transfer succeeded. Exceptions from decompressing or moving are not
            // caught here and reach the caller.
            return true;
        }

        /// <summary>
        /// Download data by file id.
        /// </summary>
        /// <param name="pFileId">The p file id.</param>
        /// <param name="pOutFilePath">The p out file path.</param>
        public async Task<bool> DownloadBinaryDataAsync(Guid pFileId, string pOutFilePath)
        {
            // Follows DownloadBinaryData step for step, but awaits the transfer instead of
            // blocking on it.
            var percentComplete = 0;

            var changedArgs = new BinaryDataOperationProgressChangedEventArgs(BinaryDataOperationProgressChangedEventArgs.OperationEnum.DownloadBinaryData, pFileId, pOutFilePath, percentComplete);
            OnBinaryDataOperationProgressChanged(changedArgs);

            Directory.CreateDirectory(Path.GetDirectoryName(pOutFilePath)!);

            var tmpLocalPath = pOutFilePath + ".tmp";

            try
            {
                // The download task is awaited, so the calling thread is free while the
                // transfer runs.
                await _proxy.Value.DownloadData("Sync/GetBinary", new IdQuery(pFileId), tmpLocalPath, null, progress =>
                {
                    // Same mapping onto 0–70 as the blocking version, e.g. 50 becomes 35.
                    changedArgs.PercentComplete = (int)(progress * 0.7);
                    OnBinaryDataOperationProgressChanged(changedArgs);
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to download binary file");
                changedArgs.PercentComplete = 100;
                OnBinaryDataOperationProgressChanged(changedArgs);
                return false;
            }

            changedArgs.PercentComplete = 70;
            OnBinaryDataOperationProgressChanged(changedArgs);

            if (ZipHelper.IsBzip(tmpLocalPath))
            {
                ZipHelper.DecompressFile(tmpLocalPath, pOutFilePath, true);
            }
            else
            {
                System.IO.File.Delete(pOutFilePath);
                System.IO.File.Move(tmpLocalPath, pOutFilePath);
            }

            changedArgs.PercentComplete = 100;
            OnBinaryDataOperationProgressChanged(changedArgs);

            return true;
        }

        /// <summary>
        /// Gets the binary file info.
        /// </summary>
        public BinaryFileInfo GetBinaryFileInfo(Guid fileId)
        {
            // There is no try/catch here, so proxy exceptions reach the caller.
            return _proxy.Value.CallRestService<BinaryFileInfo>("Sync/GetBinaryInfo", new IdQuery(fileId));
        }

        /// <summary>
        /// Gets the binary file info.
        /// </summary>
        public async Task<BinaryFileInfo> GetBinaryFileInfoAsync(Guid fileId)
        {
            // The first access to Value creates the proxy. If the proxy is null, the method
            // returns null instead of making the call.
            if (_proxy.Value == null)
            {
                return null;
            }
            return await _proxy.Value.CallRestServiceAsync<BinaryFileInfo>("Sync/GetBinaryInfo", new IdQuery(fileId));
        }
    }
}
