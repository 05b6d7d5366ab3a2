/*
 * Stores a sales data search as a saved user filter. Unlike the other filters, it lets the
 * SalesDataSearchDto write and read its own XML inside a SalesDataSearch wrapper element, instead
 * of using an XML serializer. CreateSalesDataUserFilter rebuilds a filter from a stored XML
 * string.
 */
using System;
using System.Xml;
using Dalnetix.Common.Service.Contract.Dto.SalesData;

namespace TelsaVio.Client.Win.Base.Services.UserFilter
{
    /// <summary>
    /// Class for users' sales data saved filters
    /// </summary>
    [Serializable]
    public class SalesDataUserFilter : BaseUserFilter
    {
        const string XmlRootKey = "SalesDataSearch";

        public SalesDataUserFilter()
        {
            SalesDataSearch = new SalesDataSearchDto();
        }

        public static SalesDataUserFilter CreateSalesDataUserFilter(string xmlData)
        {
            var filter = new SalesDataUserFilter();
            filter.ReadXml(xmlData);
            return filter;
        }

        public SalesDataSearchDto SalesDataSearch { get; set; }

        public override string getKey()
        {
            return "USER_FILTER_SALDATA";
        }

        protected override void ReadChildXml(System.Xml.Linq.XElement root)
        {
            var rdr = root.CreateReader();
            // Moves the reader to the wrapper's start element, and Read then steps onto its first
            // child. The DTO's ReadXml therefore starts at its own content, matching what WriteXml
            // produced inside the wrapper.
            rdr.ReadToFollowing(XmlRootKey);
            rdr.Read();
            SalesDataSearch.ReadXml(rdr);
        }

        protected override void WriteChildXml(XmlWriter writer)
        {
            writer.WriteStartElement(XmlRootKey);
            SalesDataSearch.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
