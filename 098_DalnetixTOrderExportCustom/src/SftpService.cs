/*
 * Wraps an SSH.NET SftpClient for listing, uploading, downloading, deleting and renaming remote
 * files. Every operation gets its client from OpenClient. With keepConnection false, each call
 * connects afresh and disposes the client in its finally block. With keepConnection true, the
 * first connected client is cached and reused by later calls until Close or Dispose releases it.
 * Failures are reported in different ways: listing returns an empty set, upload and download log
 * and rethrow, and delete and rename return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom
{
    /// <summary>
    /// Process files stored on an SFTP server
    /// </summary>
    public class SftpService(
        string host,
        int port,
        string userName,
        string password,
        bool keepConnection = false) : IDisposable
    {
        /// <summary>
        /// A port of 0 falls back to 22, the standard SSH port; any other value is used as given.
        /// </summary>
        private readonly int _port = port == 0 ? 22 : port;
        /// <summary>
        /// Set only when keepConnection is true, and cleared again by Close.
        /// </summary>
        private SftpClient? _client;

        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SftpService>();

        public IEnumerable<ISftpFile> ListAllFiles(string remoteDirectory = ".")
        {
            SftpClient? sftpClient = null;
            try
            {
                sftpClient = OpenClient();
                return sftpClient.ListDirectory(remoteDirectory);
            }
            catch(Exception ex)  
            {  
                Log.Error(ex, "Failed in listing files under '{Dir}'", remoteDirectory);
                // A failed listing and an empty folder both yield no entries, so the caller cannot
                // tell them apart.
                return [];
            }
            finally
            {
                // With keepConnection true the client is left open here, because it is the cached
                // instance that later calls will reuse.
                if(!keepConnection) sftpClient?.Dispose();
            }
        }
        
        public void UploadFile(string remoteFilePath, string localFilePath)  
        {
            SftpClient? sftpClient = null;  
            try
            {
                sftpClient = OpenClient();
                using var stream = File.OpenRead(localFilePath);
                sftpClient.UploadFile(stream, remoteFilePath);
                Log.Information("Finished uploading file [{Src}] to [{Dest}]", localFilePath, remoteFilePath);  
            }
            catch(Exception ex)  
            {
                Log.Error(ex, "Failed in uploading file [{Src}] to [{Dest}]", localFilePath, remoteFilePath);  
                // Upload and download rethrow, while delete and rename report failure only through
                // the log or a bool.
                throw;
            }  
            finally
            {
                if(!keepConnection) sftpClient?.Dispose();
            }
        }
  
        public void DownloadFile(string remoteFilePath, string localFilePath)  
        {  
            SftpClient? sftpClient = null;  
            try
            {
                sftpClient = OpenClient();
                // File.Create truncates an existing local file before transfer. On failure the
                // empty or partial file remains and the exception is rethrown to the caller.
                using var stream = File.Create(localFilePath);
                sftpClient.DownloadFile(remoteFilePath, stream);
                Log.Information("Finished downloading file [{Dest}] from [{Src}]", localFilePath,  remoteFilePath);  
            }  
            catch(Exception ex)  
            {  
                Log.Error(ex, "Failed in downloading file [{Dest}] from [{Src}]", localFilePath,  remoteFilePath);  
                throw;
            }  
            finally
            {
                if(!keepConnection) sftpClient?.Dispose();
            }
        }

        public bool DeleteFile(string remoteFilePath)
        {
            SftpClient? sftpClient = null;  
            try
            {
                sftpClient = OpenClient();
                sftpClient.DeleteFile(remoteFilePath);
                Log.Information("File {File} deleted", remoteFilePath);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed in deleting file {File}", remoteFilePath);
                // Any exception gives false, whether the file is missing or the connection failed;
                // the details appear only in the log.
                return false;
            }  
            finally
            {
                if(!keepConnection) sftpClient?.Dispose();
            }
        }

        public bool RenameFile(string currentFileNameAndPath, string newFileName)
        {
            SftpClient? sftpClient = null;
            try
            {
                sftpClient = OpenClient();
                sftpClient.RenameFile(currentFileNameAndPath, newFileName);
                Log.Information("File '{Src}' renamed to '{Dest}'", currentFileNameAndPath, newFileName);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed in renaming file '{Src}' to '{Dest}'", currentFileNameAndPath, newFileName);
                return false;
            }
            finally
            {
                if(!keepConnection) sftpClient?.Dispose();
            }
        }
        
        private SftpClient OpenClient()
        {
            // A cached client is returned as it is, with no check that it is still connected.
            if (_client is not null) return _client;
            var sftpClient = new SftpClient(host, _port, userName, password);
            sftpClient.Connect();
            Log.Information("Connected to SFTP {Host}", host);
            // Without keepConnection the new client is handed back uncached, so the caller's
            // finally block owns it and disposes it.
            if (keepConnection)
            {
                _client = sftpClient;
            }
            return sftpClient;
        }

        public void Close()
        {
            if(_client is null) return;
            var localClient = _client;
            // The field is cleared before disconnecting, so the next OpenClient builds a fresh
            // connection even if Disconnect throws.
            _client = null;
            Log.Information("Closing SFTP connection");
            try
            {
                localClient.Disconnect();
            }
            catch
            {
                // ignored, we are closing anyway
            }
            // Dispose still runs after a swallowed Disconnect failure, so the client's resources
            // are released either way.
            localClient.Dispose();
        }
        
        /// <summary>
        /// Does nothing when no client is cached, which is always the case with keepConnection
        /// false.
        /// </summary>
        public void Dispose() => Close();
    }
}
