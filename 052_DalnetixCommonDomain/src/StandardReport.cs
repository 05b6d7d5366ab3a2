using System;
using System.Xml.Linq;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// A report definition: its data items (Data), attributes and the Reporting Services path it
	/// is shown from.
	/// </summary>
	[Serializable]
	public class StandardReport : BaseObject
	{
		public StandardReport()
		{
			BeTypeNumber = 9400;
		}

		/// <summary>
		/// Id of the report server setting, kept as a raw value.
		/// </summary>
		public virtual Guid? Rssetting { get; set; }
		public virtual DramerexType ReportType { get; set; }
		public virtual string Key { get; set; }
		public virtual string Name { get; set; }
		public virtual string Desc { get; set; }
		public virtual XDocument Attribs { get; set; }
		public virtual string ReportUrl { get; set; }
		public virtual string RsReportPath { get; set; }
		public virtual XDocument Description { get; set; }
		public virtual string MimeType { get; set; }
		public virtual XDocument Data { get; set; }
		public virtual bool IsSubReport { get; set; }
		public virtual string DefaultZoom { get; set; }
		public virtual byte[] ZipData { get; set; }
	}
}
