using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// BinaryData class
    /// </summary>
    public class BinaryData : BaseObject
    {
		/// <summary>
		/// Compressed data
		/// </summary>
		public virtual byte[] CompressedData { get; set; }

		/// <summary>
		/// File name if it is from a file
		/// </summary>
		public virtual string FileName { get; set; }

		/// <summary>
		/// Crc for data to avoid double upload
		/// </summary>
        public virtual string Crc { get; set; }

		/// <summary>
		/// File size in bytes - this corresponds to original data, not compressed data
		/// </summary>
		public virtual int FileSize { get; set; }

				/// <summary>
		/// External Url
		/// </summary>
		public virtual string ExternalUrl { get; set; }

    	/// <summary>
    	/// Sets no type number, unlike most entities here.
    	/// </summary>
    	public BinaryData() : base()
		{
		}
	}
}
