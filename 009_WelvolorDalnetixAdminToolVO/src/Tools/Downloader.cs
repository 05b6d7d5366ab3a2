/*
 * Two serializable data holders. The first describes a folder by title and path; the second
 * describes a file by name, creation and last-write times and a length held as Int64.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Tools
{
	[Serializable]
	public class DownloaderFolder
	{
		public String Title { get; set; }
		public String Path { get; set; }
		public DownloaderFolder()
			: base()
		{ 
		}
		public DownloaderFolder(String title, String path)
			: base()
		{
			this.Title = title;
			this.Path = path;
		}
	}
	[Serializable]
	public class DownloaderFile
	{
		public String Name { get; set; }
		public DateTime CreationTimeUtc { get; set; }
		public DateTime LastWriteUtc { get; set; }
		public Int64 Length { get; set; }
		public DownloaderFile()
			: base()
		{
		}
		/// <summary>
		/// creationDateUtc is stored in CreationTimeUtc. Both times are kept exactly as passed,
		/// with no conversion to UTC.
		/// </summary>
		public DownloaderFile(String name, DateTime creationDateUtc, DateTime lastWriteUtc, Int64 length)
			: base()
		{
			this.Name = name;
			this.CreationTimeUtc = creationDateUtc;
			this.LastWriteUtc = lastWriteUtc;
			this.Length = length;
		}
	}
}
