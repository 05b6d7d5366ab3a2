using System;
using System.Collections.Generic;
using System.Data;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Class for defining a table for the export to other format
    /// </summary>
    public class ExportData
    {

        /// <summary>
        /// Each list field starts null and is created on first read of its property, so a getter
        /// never returns null. Assigning null through a setter only resets it until the next read.
        /// </summary>
        List<String> headerData;
        List<String> headerRow;
        List<String[]> tableRows;

        /// <summary>
        /// This field has no lazy creation, so DataSetRows can be null and callers must check it
        /// before use.
        /// </summary>
        DataSet tableDataSetRows;

        /// <summary>
        /// Set or get sheet name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Values for header data columns
        /// </summary>
        public List<string> HeaderData { get { if (headerData == null) { headerData = new List<string>(); } return headerData; } set { headerData = value; } }

        /// <summary>
        /// Value for header row columns
        /// </summary>
        public List<string> HeaderRow { get { if (headerRow == null) { headerRow = new List<string>(); } return headerRow; } set { headerRow = value; } }

        /// <summary>
        /// Values for table rows. Each list is simple row
        /// </summary>
        public List<string[]> TableRows { get { if (tableRows == null) { tableRows = new List<string[]>(); } return tableRows; } set { tableRows = value; } }

        /// <summary>
        /// DataSet with the rows of the table
        /// </summary>
        public DataSet DataSetRows { get { return tableDataSetRows; } set { tableDataSetRows = value; } }

    }
}
