/*
 * Results of running one data check. The run item records client and server check and fix dates,
 * counts, optional fix package ids and its data chunks; the Dto holds the same in flat form with
 * status as text and XML payload strings. CreateXmlData reshapes a stored XML payload into a
 * simple data document, and an exception type carries a run item.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TelsaVio.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Value
{
    public class DataCheckDataMissingException : Exception
    {
        /// <summary>
        /// No constructor sets this, so it stays null unless the thrower assigns it.
        /// </summary>
        public DataCheckRunItemVO RunItem { get; set; }
    }

    public class DataCheckRunItemVO : BaseVO
    {
        public override string SyncName => "DataCheckRunItem";
        public DataCheckVO DataCheck { get; set; }
        public DataCheckRunVO Run { get; set; }
        public DateTime ClientCheckDate { get; set; }
        public DateTime ServerCheckDate { get; set; }
        public DateTime ClientFixDate { get; set; }
        public Guid? CustomFixPackageId { get; set; }
        public Guid? ScriptFixPackageId { get; set; }
        /// <summary>
        /// Unlike the other two fix package ids, this one is an integer.
        /// </summary>
        public int? SalesDataFixPackageId { get; set; }
        public DataCheckStatus Status { get; set; }
        public int? ClientDataCount { get; set; }
        public int? ServerDiffsCount { get; set; }
        public int? ClientItemCount { get; set; }
        public int? ServerItemCount { get; set; }
        public int? ClientCheckDataCount { get; set; }
        public int? ClientCheckItemCount { get; set; }
        public List<DataCheckRunItemDataVO> DataCheckDataList { get; set; }
    }

    public class DataCheckRunItemDto
    {
        public Guid Id { get; set; }
        public Guid DataCheckRunId { get; set; }
        public string DataCheckName { get; set; }
        public string Status { get; set; }
        public DateTime? ClientCheckDate { get; set; }
        public DateTime? ServerCheckDate { get; set; }
        public DateTime? ClientFixDate { get; set; }
        public Guid? CustomFixPackageId { get; set; }
        public Guid? ScriptFixPackageId { get; set; }
        public int? SDFixPackageId { get; set; }
        public int? ClientDataCount { get; set; }
        public int? ClientItemCount { get; set; }
        public int? ServerDiffsCount { get; set; }
        public int? ServerItemCount { get; set; }
        public int? ClientCheckDataCount { get; set; }
        public int? ClientCheckDataItemCount { get; set; }
        
        public string ClientXmlData { get; set; }
        public string ServerXmlData { get; set; }
        public string CheckClientXmlData { get; set; }
        
        /// <summary>
        /// Null or empty input returns an empty string. Otherwise every i element under XML_DATA,
        /// DATA_0187 and data is copied inside a new data root; two i elements give a declaration
        /// line, the opening tag, two element lines and the closing tag.
        /// </summary>
        public static string CreateXmlData(string Data)
        {
            if (string.IsNullOrEmpty(Data))
            {
                return string.Empty;
            }

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("<?xml version=\"1.0\"?>\n");
            builder.Append("<data>\n");

            #region FormatXml
            // Malformed XML throws from Parse, and a root other than XML_DATA makes Element return
            // null so the chained call throws; missing lower levels give no elements.
            foreach (var element in System.Xml.Linq.XDocument.Parse(Data).Element("XML_DATA").Elements("DATA_0187").Elements("data")
                .Elements("i"))
            {
                // Each element is written as XML text with its attributes and children.
                builder.AppendLine(element.ToString());
            }
            #endregion

            builder.Append("</data>\n");

            return builder.ToString();
        }
    }
}
