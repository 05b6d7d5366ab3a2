using System;
using System.IO;
using System.Linq;
using Welvolor.Notification;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom
{
    /// <summary>
    /// Process files stored on a SFTP server in a parent folder
    /// </summary>
    public class FTPFileProcessor
    {
        private readonly SftpService _sftpService;
        private readonly MailSender _mailSender;

        public string ErrorEmailSubject { get; set; }

        /// <value>Only regular files ending with this extension will be processed</value>
        public string FtpFileExtension { get; set; }

        /// <value>Local download folder path</value>
        protected string DownloadPath { get; set; }

        /// <value>Local processed folder path</value>
        protected string ProcessedFilesPath { get; set; }

        /// <value>Local error folder path</value>
        protected string ErrorFilesPath { get; set; }

        /// <value>Remote processing folder path</value>
        protected string FtpFolder { get; set; } //"/root_folder/partition"

        /// <value>Remote archive folder path</value>
        protected string FtpArchiveFolder { get; set; }

        protected string Fault_SendTo { get; set; }

        protected string Fault_Sender { get; set; }

        protected bool ProcessAllFiles { get; set; }

        public FTPFileProcessor(
            SftpService sftpService,
            MailSender mailSender)
        {
            _sftpService = sftpService;
            _mailSender = mailSender;
        }
        
        /// <summary>
        /// Download file(s) from remote partition folder to local machine
        /// Set flag to process one or all files
        /// Call provided logic to process file
        /// Rename file in remote partition folder to archive folder
        /// Move file to local processed folder or error folder depending on success or failure to process 
        /// </summary>
        /// <param name="processFile">Delegate to custom processing of the file</param>
        public void DoWork(Action<string> processFile)
        {
            // Keeps only names ending in FtpFileExtension (any case) and orders them oldest first
            // by remote write time. A failed listing arrives as an empty sequence.
            var allFiles = _sftpService
                .ListAllFiles(FtpFolder)
                .Where(f => f.Name.EndsWith(FtpFileExtension,
                    StringComparison.InvariantCultureIgnoreCase))
                .OrderBy(f => f.LastWriteTimeUtc)
                .Select(f => f.Name)
                .ToList();

            Log.Information("Found {Count} files", allFiles.Count);
            if (allFiles.Count == 0) return;
            if (!ProcessAllFiles)
            {
                // Without ProcessAllFiles only the oldest matching file is handled per run.
                allFiles = [allFiles.First()];
            }

            foreach (var file in allFiles)
            {
                var localPath = Path.Combine(DownloadPath, file);
                if (File.Exists(localPath))
                {
                    Log.Warning("Local file {File} already exists, ovwewriting", localPath);
                    File.Delete(localPath);
                }
                Log.Information(
                    "Downloading file /{Folder}/{File} to {LocalPath}", 
                    FtpFolder,
                    file,
                    DownloadPath
                );
                var localFileName = Path.GetFileName(localPath);
                try
                {
                    // DownloadFile logs and rethrows failures, so a failed download goes to the
                    // error branch below and leaves the remote file in place.
                    _sftpService.DownloadFile(FtpFolder +"/"+ file, localPath);
                    Log.Information("Processing local file: {File}", localPath);

                    processFile(localPath);
                    
                    Log.Information("Processed local file: {File}", localPath);

                    // Joins with "/" only when the folder lacks one: "/in" or "/in/" plus "a.xml"
                    // both give "/in/a.xml".
                    var remotePath = FtpFolder.EndsWith('/') ? FtpFolder + localFileName : FtpFolder + "/" + localFileName;
                    var remoteArchive = FtpArchiveFolder.EndsWith('/') ? FtpArchiveFolder + localFileName : FtpArchiveFolder + "/" + localFileName;

                    Log.Information("Moving FTP File from '{Path}' to '{ArchivePath}'", remotePath,  remoteArchive);
                    // When archiving fails, the remote file is deleted so the next run does not
                    // pick it up again. If deleting fails too, it stays and a mail asks for manual
                    // removal.
                    if (!_sftpService.RenameFile(remotePath, remoteArchive))
                    {
                        Log.Error("Move file '{Src}' to '{Dest}' failed at ftp host, it will be deleted without moving to archive folder", remotePath, remoteArchive);
                        bool isSuccess = _sftpService.DeleteFile(remotePath);

                        if (!isSuccess)
                        {
                            var body = $"Deleting file '{remotePath}' failed at ftp host. "+
                                       $"It is NECESSARY to delete it manually; otherwise it will be processed again and again.";
                            // ErrorEmailSubject is a format string, and {0} receives the remote
                            // file name. The mail is sent before the local move, so the attachment
                            // path still exists.
                            SendEmail(localPath, body, string.Format(ErrorEmailSubject, file)); 
                        }
                        else
                        {
                            Log.Information("Deleting file '{File}' succeeded at ftp", remotePath);
                        }
                    }

                    var processedPath = Path.Combine(ProcessedFilesPath, localFileName);
                    Log.Information("Moving local file from '{Src}' to '{Dest}'", localPath, ProcessedFilesPath);
                    Directory.CreateDirectory(ProcessedFilesPath);
                    // An existing processed copy is renamed to name_yyyyMMdd_HHmmss.ext first. A
                    // second collision within the same second makes File.Move throw, and the file
                    // goes to the error branch.
                    if (File.Exists(processedPath))
                    {
                        var ext = Path.GetFileNameWithoutExtension(processedPath) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + Path.GetExtension(processedPath);
                        var f = Path.Combine(Path.GetDirectoryName(processedPath)!, ext);
                        File.Move(processedPath, f);
                    }
                    File.Move(localPath, processedPath);
                }
                catch (Exception ex)
                {
                    // Failures in downloading, processing, archiving or the local move land here.
                    // The file is mailed while still at localPath, then moved to the error folder.
                    Log.Error(ex, "Processing file: '{File}' failed", localPath);
                    try
                    {
                        var body =
                            $"Please note, processing Order file: '{file}' failed in TOExporter with this error: " +
                            $"'{ex.Message}' at {DateTime.Now}. The file probably has not been processed. " +
                            $"If the file is broken (indicated by 'Unexpected end of file while parsing...'), please delete it from FTP and ask for generating a valid file. " +
                            $"If you are unsure, please contact Contoso Support.";
                        SendEmail(localPath, body, string.Format(ErrorEmailSubject, file));
                    }
                    catch (Exception smex)
                    {
                        // A mail failure is only logged, so the move to the error folder still
                        // happens.
                        Log.Error(smex, "Sending mail failed");
                    }

                    //error
                    Directory.CreateDirectory(ErrorFilesPath);
                    var errorPath = Path.Combine(ErrorFilesPath, localFileName);
                    // File.Delete does not throw for a missing file. Deleting first lets the move
                    // replace an earlier error copy of the same name.
                    File.Delete(errorPath);
                    if (File.Exists(localPath))
                    {
                        File.Move(localPath, errorPath);
                    }
                }
            }
            
            // Only releases a kept connection. Without keepConnection each call has already
            // disposed its own client.
            _sftpService.Close();
        }
        
        public void SendEmail(string attachment, string body, string subject)
        {
            var msg = MailSender.BuildMessage(
                Fault_Sender,
                Fault_SendTo,
                subject,
                null,
                null,
                body,
                attachment);
            _mailSender.SendEmail(msg);
        }
    }
}
