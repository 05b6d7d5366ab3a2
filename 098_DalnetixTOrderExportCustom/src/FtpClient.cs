using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;
using Serilog;
using ILogger = Serilog.ILogger;
using System.Net;

namespace Dalnetix.TOrder.Export.Custom
{
    /// <summary>
    /// This class contains all FTP methods that can be used.
    /// This class also implements the standard for an empty file from http://tools.ietf.org/html/rfc959#section-4.1.3
    /// by returning an empty string.
    /// </summary>
    public class FtpClient
    {
        private string host = null;
        private string user = null;
        private string pass = null;
        /// <summary>
        /// Chunk size for the copy loops. A 10,000-byte file needs at least five reads (4 × 2048 +
        /// 1808), more if the stream returns short counts.
        /// </summary>
        private const int BufferSize = 2048;

        private static readonly ILogger Log = Serilog.Log.ForContext<FtpClient>();

        /// <summary>
        /// This class contains several FTP methods included: download, upload, rename, move, delete, list, create, file date etc.
        /// This FTP class also implents the standard for empty folders from http://tools.ietf.org/html/rfc959#section-4.1.3
        /// by returning an empty string when an empty folder is returned from the FTP site.
        /// </summary>
        /// <param name="hostIP">The host name or IP address for the FTP server.</param>
        /// <param name="userName">The username for the FTP server.</param>
        /// <param name="password">The password to login to the FTP server.</param>
        public FtpClient(string hostIP, string userName, string password)
        {
            host = hostIP;
            user = userName;
            pass = password;
        }

        /// <summary>
        /// Downloads a file from the remote FTP server to the local directory (without progress status or Async).
        /// </summary>
        /// <param name="remoteFile">The full path name to the remote file to download e.g. "/httpdocs/index.htm"; Site root folder is filePath="/"</param>
        /// <param name="localFile">The full path and filename for the local file e.g. "c:\index.htm"</param>
        /// <param name="enableSSL">true or false if you need to connect using SSL</param>
        /// <param name="hideErrors">if true, error will be swallowed, otherwise thrown</param>
        public void Download(string remoteFile, string localFile, bool enableSSL = false, bool hideErrors = true)
        {
            try
            {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(host + "/" + remoteFile);
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.EnableSsl = enableSSL;
                ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                // FileMode.Create truncates an existing local file before the first byte arrives.
                // A transfer that fails midway leaves a partial or empty file behind.
                FileStream localFileStream = new FileStream(localFile, FileMode.Create);
                byte[] byteBuffer = new byte[BufferSize];
                // Read returns 0 only at end of stream. A smaller positive count is just a short
                // read, so the loop keeps going.
                int bytesRead = ftpStream.Read(byteBuffer, 0, BufferSize);
                // With hideErrors true, a failed copy is logged and the streams below are still
                // closed, leaving whatever was written so far.
                try
                {
                    while (bytesRead > 0)
                    {
                        localFileStream.Write(byteBuffer, 0, bytesRead);
                        bytesRead = ftpStream.Read(byteBuffer, 0, BufferSize);
                    }
                }
                catch (Exception ex) { if (!hideErrors) { throw; } else { Log.Information(ex, ex.Message); } }
                localFileStream.Close();
                ftpStream.Close();
                response.Close();
            }
            catch (Exception ex) { if (!hideErrors) { throw; } else { Log.Information(ex, ex.Message); } }
        }

        /// <summary>
        /// Uploads a file to the remote FTP server (without progress status or Async).
        /// </summary>
        /// <param name="remoteFile">The full path name to the remote file to upload e.g."/httpdocs/index.htm"; Site root folder is filePath="/"; File e.g. "subfolder/index.htm"</param>
        /// <param name="localFile">The full path and filename for the local file e.g. "c:\index.htm"</param>
        /// <param name="enableSSL">true or false if you need to connect using SSL</param>
        /// <param name="usePassive">true or false if you need to use passive or active ftp mode</param>
        public void Upload(string remoteFile, string localFile, bool enableSSL = false, bool usePassive = true)
        {
            string stUri = (host.StartsWith("ftp", StringComparison.OrdinalIgnoreCase) ? host : "ftp:" + host)
                + "/" + remoteFile + Path.GetFileName(localFile);
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(stUri));
            ftpRequest.Credentials = new NetworkCredential(user, pass);
            ftpRequest.UseBinary = true;
            ftpRequest.UsePassive = usePassive;
            ftpRequest.KeepAlive = true;
            ftpRequest.EnableSsl = enableSSL;
            ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
            
            Log.Information("Creating FTPRequest stream to:" + ftpRequest.RequestUri.ToString());

            // Upload has no catch, so every failure reaches the caller. The FTP request stream is
            // opened before the local file, so a missing local file throws after the server
            // connection exists.
            using (Stream ftpStream = ftpRequest.GetRequestStream())
            using (FileStream localFileStream = new FileStream(localFile, FileMode.Open))
            {
                byte[] byteBuffer = new byte[BufferSize];
                int bytesSent = localFileStream.Read(byteBuffer, 0, BufferSize);
                while (bytesSent != 0)
                {
                    ftpStream.Write(byteBuffer, 0, bytesSent);
                    bytesSent = localFileStream.Read(byteBuffer, 0, BufferSize);
                }
                localFileStream.Close();
                ftpStream.Close();
            }
            ftpRequest = null;
        }

        /// <summary>
        /// Delete a file from the remote FTP server.
        /// </summary>
        /// <param name="deleteFile">The full path name to the remote file to delete e.g. "/httpdocs/index.htm"; Site root folder is filePath="/"</param>
        /// <param name="enableSSL">true or false if you need to connect using SSL</param>
        /// <param name="hideErrors">if true, error will be swallowed, otherwise thrown; method will return true/false in that case </param>
        public bool Delete(string deleteFile, bool enableSSL = false, bool hideErrors = true)
        {
            try
            {
                // Returns true only when the server answers without an exception. With hideErrors
                // false the exception propagates instead of returning false.
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(host + "/" + deleteFile);
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.EnableSsl = enableSSL;
                ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                var r = (FtpWebResponse)ftpRequest.GetResponse();
                r.Close();
                return true;
            }
            catch (Exception ex)
            {
                if (!hideErrors) { throw; }
                else { Log.Error(ex, ex.Message); return false; }
            }
        }

        /// <summary>
        /// Rename a file on the remote FTP server.
        /// </summary>
        /// <param name="currentFileNameAndPath">The full path and file name of the remote file to be renamed/moved e.g. "/httpdocs/index.htm"; To move within the remote folder include relative path.</param>
        /// <param name="newFileName">The new name for the file on the remote FTP server e.g. "newindex.htm"</param>
        public bool Rename(string currentFileNameAndPath, string newFileName)
        {
            try
            {
                // Failures are always logged and reported as false, never thrown.
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(host + "/" + currentFileNameAndPath);
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.Rename;
                ftpRequest.RenameTo = newFileName;
                var r = (FtpWebResponse)ftpRequest.GetResponse();
                r.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates a directory on the remote FTP Site.
        /// </summary>
        /// <param name="newDirectory">The name of the new directory to be created on the FTP sever e.g. "ftpfolder"</param>
        public void CreateDirectory(string newDirectory)
        {
            // Every failure is only logged at Information level, including an already existing
            // directory. Callers cannot tell success from failure.
            try
            {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(host + "/" + newDirectory);
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.MakeDirectory;
                var r = (FtpWebResponse)ftpRequest.GetResponse();
                r.Close();
            }
            catch (Exception ex)
            {
                Log.Information(ex, ex.Message);
            }
        }

        /// <summary>
        /// Returns the date and time a file on the FTP server was created.
        /// </summary>
        /// <param name="fileName">The full path and name of the file on the FTP server e.g. "/httpdocs/index.htm"</param>
        public string GetFileCreatedDateTime(string fileName)
        {
            try
            {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(host + "/" + fileName);
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.GetDateTimestamp;
                FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                StreamReader ftpReader = new StreamReader(ftpStream);
                // Stays null when reading the reply throws, so callers may get null here but ""
                // when the request itself fails.
                string fileInfo = null;
                try
                {
                    fileInfo = ftpReader.ReadToEnd();
                    if (string.IsNullOrEmpty(fileInfo)) { fileInfo = response.LastModified.ToString(); }
                }
                catch (Exception ex) { Log.Information(ex, ex.Message); }
                ftpReader.Close();
                ftpStream.Close();
                response.Close();
                return fileInfo;
            }
            catch (Exception ex) { Log.Information(ex, ex.Message); }
            return "";
        }

        /// <summary>
        /// Returns the size of a file on the FTP server.
        /// </summary>
        /// <param name="fileName">The full path and name of the file on the FTP server e.g. "/httpdocs/index.htm"</param>
        public string GetFileSize(string fileName)
        {
            try
            {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(host + "/" + fileName);
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;
                FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                StreamReader ftpReader = new StreamReader(ftpStream);
                // An empty reply never enters the loop, so the size is taken from the reply's
                // ContentLength. The size comes back as text.
                string fileInfo = null;
                try
                {
                    while (ftpReader.Peek() != -1)
                    {
                        fileInfo = ftpReader.ReadToEnd();
                    }
                    if (fileInfo == null) { fileInfo = response.ContentLength.ToString(CultureInfo.InvariantCulture); }
                }
                catch (Exception ex) { Log.Information(ex, ex.Message); }
                ftpReader.Close();
                ftpStream.Close();
                response.Close();
                return fileInfo;
            }
            catch (Exception ex) { Log.Information(ex, ex.Message); }
            return "";
        }

        /// <summary>
        /// Returns a SIMPLE list of all files and directories on the FTP server (file names only).
        /// </summary>
        /// <param name="directory">The ftp directory path; Root folder is filePath="/"</param>
        /// <param name="enableSSL">true or false if you need to connect using SSL</param>
        /// <param name="hideErrors">if true, ftp errors will be swallowed</param>
        public string[] DirectoryListSimple(string directory, bool enableSSL = false, bool hideErrors = true)
        {
            try
            {
                FtpWebRequest ftpRequest =
                    (FtpWebRequest)WebRequest.Create(host + "/" + directory);
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.EnableSsl = enableSSL;
                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
                FtpWebResponse response =
                    (FtpWebResponse)ftpRequest.GetResponse();
                Stream responseStream = response.GetResponseStream();

                StreamReader reader = new StreamReader(responseStream);
                // Each name is followed by "|", so "a.xml|b.xml|" splits into ["a.xml", "b.xml",
                // ""] with a trailing empty entry.
                string list = null;
                try
                {
                    while (reader.Peek() != -1)
                    {
                        list += reader.ReadLine() + "|";
                    }
                }
                catch (Exception ex) { Log.Information(ex, ex.Message); }
                reader.Close();
                responseStream.Close();
                response.Close();
                try
                {
                    // Empty folder with hideErrors true: list is still null, so Split throws; that
                    // is caught and the method falls through to { "" }. With hideErrors false,
                    // FtpClientEmptyFolderException passes up through both catches.
                    if (string.IsNullOrEmpty(list))
                    {
                        Log.Information("Empty FTP directory.");
                        if (!hideErrors) { throw new FtpClientEmptyFolderException("Target directory is empty."); }
                    }
                    return list.Split("|".ToCharArray());
                }
                catch (Exception ex) { if (!hideErrors) { throw; } else { Log.Information(ex, ex.Message); } }
            }
            catch (Exception ex) { if (!hideErrors) { throw; } else { Log.Information(ex, ex.Message); } }
            // A single empty string is the result for an empty folder and for any swallowed
            // failure alike.
            string[] strArr = { "" };
            return strArr;
        }

        /// <summary>
        /// One entry of a detailed directory listing.
        /// </summary>
        public class DirectoryEntry
        {
            public string Directory { get; set; }
            public string FileName { get; set; }
            public string Permissions { get; set; }
            public long Size { get; set; }
            public DateTime Modified { get; set; }
        }


        /// <summary>
        /// Returns a DETAILED list of all files and directories on the FTP server (e.g. permissions, created date and file or directory size)
        /// </summary>
        /// <param name="directory">The directory to return files from; Root folder is filePath="/"</param>
        public List<DirectoryEntry> DirectoryListDetailed(string directory)
        {
            try
            {
                FtpWebRequest ftpRequest =
                    (FtpWebRequest)WebRequest.Create(host + "/" + directory);
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
                Stream responseStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(responseStream);

                List<DirectoryEntry> allDirEntries = new List<DirectoryEntry>();
                // Groups: 1 permissions, 2 link count, 3 owner, 4 group, 5 size, 6 date with
                // either year or time, 7 the rest of the line as name. "-rw-r--r-- 1 ftp ftp 1024
                // Mar  5 14:07 order 1.xml" gives size 1024, date "Mar  5 14:07" and name "order
                // 1.xml".
                const string ParseLsRegEx = @"^([\w-]+)\s+(\d+)\s+(\w+)\s+(\w+)\s+(\d+)\s+(\w+\s+\d+\s+\d+|\w+\s+\d+\s+\d+:\d+)\s+(.+)$";
	            Regex regEx = new Regex(ParseLsRegEx);
	
                // Fixed en-US culture so month abbreviations parse the same on any machine
                // culture.
                CultureInfo enUS = CultureInfo.GetCultureInfo("en-us");
                // These formats carry no year, so ParseExact fills in the current year.
                string [] dateFormatTime = {"MMM dd HH:mm", "MMM dd H:mm", "MMM d HH:mm", "MMM d H:mm"};
                string [] dateFormatYear = {"MMM dd yyyy", "MMM d yyyy"};
	            try
	            {
	                while (reader.Peek() != -1)
		            {
		        	    string line = reader.ReadLine();
                        // A line that does not match (e.g. a "total 12" header) is skipped.
                        Match m = regEx.Match(line);
                        if (!m.Success) { continue; }
                        string permissions = m.Groups[1].Value;
                        int.Parse(m.Groups[2].Value, enUS);
                        
                        string fileName = m.Groups[7].Value;
                        
                        long size = long.Parse(m.Groups[5].Value, enUS);

                        DateTime modified;
                        // Listings pad single-digit days with extra spaces. Collapsing them turns
                        // "Mar  5 14:07" into "Mar 5 14:07", which matches "MMM d H:mm".
                        string dateTimeVal = Regex.Replace(m.Groups[6].Value, @"\s+", " ");
                        // Recent entries show a time and older ones a year; the colon tells the
                        // two apart.
                        if(dateTimeVal.IndexOf(':') >= 0)
                        {
                            modified = DateTime.ParseExact(dateTimeVal, dateFormatTime, enUS, DateTimeStyles.None);
                            if (modified > DateTime.Now.AddDays(1)) { modified = modified.AddYears(-1); }
			            } 
                        else 
                        {
                            modified = DateTime.ParseExact(dateTimeVal, dateFormatYear, enUS, DateTimeStyles.None);
                        }

                        var item = m.Groups[7].Value;
                        Log.Information("{0,-16} permissions = {1}  size = {2, 9}  modified = {3}",
                            item, permissions, size, modified.ToString("yyyy-MM-dd HH:mm"));

                        allDirEntries.Add(new DirectoryEntry 
                        { 
                            Directory = directory, 
                            FileName = fileName, 
                            Permissions = permissions, 
                            Size = size, 
                            Modified = modified 
                        });
		            }
                }
                catch (Exception ex) { Log.Information(ex, ex.Message); }
                reader.Close();
                responseStream.Close();
                response.Close();
                return allDirEntries;
            }
            catch (Exception ex) { Log.Error(ex, ex.Message); }
            // A failed request returns an empty list, the same as an empty folder.
            return new List<DirectoryEntry>();
        }
    }

    /// <summary>
    /// Base exception for FtpClient class
    /// </summary>
    [Serializable()]
    public class FtpClientException : Exception
    {
        public FtpClientException(string message) : base(message) { }
    }

    /// <summary>
    /// Exception for FtpClient class, for when an empty target folder returns ""
    /// </summary>
    [Serializable()]
    public class FtpClientEmptyFolderException : FtpClientException
    {
        /// <summary>
        /// Thrown in this file only by DirectoryListSimple, when hideErrors is false and the
        /// listing is empty.
        /// </summary>
        public FtpClientEmptyFolderException(string message) : base(message) { }
    }
}
