/*
 * Keeps the Windows client's files in the database as binary records of the WinClientFile type and
 * mirrors them into the running executable's folder. Flag A marks a file to keep; deleting turns
 * an A record into D and clears its data. Uploading sets A, stores the content and puts an
 * uppercase hex MD5 hash in Description. UpdateLocalFiles deletes local copies of D records and
 * writes A files that are missing or older than their record.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Serilog;

namespace welvolor.dalnetix.Core.Objects
{
	public static class WinClientBinaryFiles
	{
		private static readonly ILogger Log = Serilog.Log.ForContext(typeof(WinClientBinaryFiles));

		public const string WinClientFileTypeKey = "WinClientFile";

		public static void UpdateLocalFiles()
		{
			var directory = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule!.FileName);
			var allFiles = BinaryDataDO.Instance.getListByKey(WinClientFileTypeKey, null, true);
			var orderedFiles = allFiles.OrderByDescending(b => b.Flag); //First deleted ("D"), then added ("A")
			foreach (var binary in orderedFiles)
			{
				// Forward slashes become backslashes and a leading separator is trimmed, so
				// Path.Combine does not treat the name as rooted; /lib/a.dll becomes lib\a.dll
				// under the executable folder.
				var filename = Path.Combine(directory, binary.Name.Replace('/', '\\').TrimStart('\\'));
				// Any flag other than A is treated as a deletion; a failed delete is logged and
				// the loop moves on.
				if (binary.Flag != "A")
				{
					try
					{
						File.Delete(filename);
					}
					catch (Exception ex)
					{
						Log.Error(ex, "Can't delete file");
					}

					continue;
				}

				var dirForFile = Path.GetDirectoryName(filename);
				if (!Directory.Exists(dirForFile))
				{
					Directory.CreateDirectory(dirForFile);
				}

				var localFile = new FileInfo(filename);
				// The file is rewritten if any of its access, write or creation times is earlier
				// than the record's ChangedDate.
				if (!localFile.Exists || localFile.LastAccessTime < binary.ChangedDate || localFile.LastWriteTime < binary.ChangedDate || localFile.CreationTime < binary.ChangedDate)
				{
					BinaryDataDO.Instance.find(binary); //The data is lazy-loaded, it needs to be loaded from database
					File.WriteAllBytes(filename, binary.Data);
				}
			}
		}
		public static void UploadFileToDatabase(string filename, byte[] content, UserVO changeUser)
		{
			// An existing record for the name is reused, so re-uploading updates it; otherwise a
			// new record is typed by WinClientFileTypeKey.
			var bvo = BinaryDataDO.Instance.getListByKey(WinClientFileTypeKey, filename, loadData: true).FirstOrDefault() ?? new BinaryDataVO
			{
				Type = TypeBO<BinaryDataTypeVO>.FindByKey(WinClientFileTypeKey),
				Name = filename,
				Extension = Path.GetExtension(filename)
			};
			bvo.Flag = "A"; //Add/Edit file
			bvo.Data = content;
			bvo.Description = content == null ? null : CalculateCRC(content);
			BinaryDataDO.Instance.save(bvo, changeUser);
		}

		public static void UploadFileToDatabase(string filename, string existingFile, UserVO changeUser)
		{
			// A missing source file uploads null content, which also leaves Description null.
			var content = File.Exists(existingFile) ? File.ReadAllBytes(existingFile) : null;
			UploadFileToDatabase(filename, content, changeUser);
		}

		public static void DeleteFileFromDatabase(string filename, UserVO changeUser)
		{
			var file = BinaryDataDO.Instance.getListByKey(WinClientFileTypeKey, filename, loadData: true).FirstOrDefault();
			// Missing records and records not flagged A are left untouched, so deleting twice
			// saves nothing the second time.
			if (file == null || file.Flag != "A") //We want to delete files that hasn't been deleted already only
				return;
			file.Flag = "D"; //Delete file
			file.Data = null;
			file.Description = null;
			BinaryDataDO.Instance.save(file, changeUser);
		}

		private static string CalculateCRC(byte[] data)
		{
			var md5 = new MD5CryptoServiceProvider();
			var hash = md5.ComputeHash(data);
			var sb = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				sb.Append(hash[i].ToString("X2"));
			}

			return sb.ToString();
		}
	}
}
