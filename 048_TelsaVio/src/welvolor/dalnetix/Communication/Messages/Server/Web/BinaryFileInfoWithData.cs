using System;

namespace welvolor.dalnetix.Communication.Messages.Server.Web
{
	/// <summary>
	/// Use this class when transfering binary file with data
	/// info and the whole file data in one transfer
	/// </summary>
    public class BinaryFileInfoWithData
	{
		/// <summary></summary>
		public Guid FileId { get; set; }
		/// <summary></summary>
		public string FileName { get; set; } = "";
		/// <summary></summary>
		public DateTime AddDate { get; set; }
		/// <summary></summary>
		public DateTime ChangeDate { get; set; }
		/// <summary></summary>
		public string FileCRC { get; set; } = "";
		/// <summary></summary>
		public string? ExternalUrl { get; set; }
		/// <summary></summary>
		public byte[] Data { get; set; } = Array.Empty<byte>();
	}
}
