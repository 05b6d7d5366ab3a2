using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A report file with its content.
    /// </summary>
    public class ReportFile : ReportFileNoContent
    {
        public virtual byte[] Content { get; set; }

        /// <summary>
        /// The units of the file counted for export; worked out when files are listed, not stored.
        /// </summary>
        public virtual long UnitsForExport { get; set; }
    }
}
