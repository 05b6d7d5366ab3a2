/*
 * Carries discount search criteria and paging settings, and partly implements custom XML
 * round-tripping. WriteXml emits only the institution search text, the optional dates and the
 * Types, States and Owners lists. ReadXml reads those same elements back. A missing or unparsable
 * element is replaced with a fallback value; it never makes the read fail. Every other property is
 * not serialized, so after ReadXml it keeps whatever value the instance already had.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class DiscountSearchDto : IXmlSerializable
    {
        #region constructors

        /// <summary>
        /// Paging defaults apply to every new instance, including one that a serializer creates
        /// before calling ReadXml.
        /// </summary>
        public DiscountSearchDto()
        {
            Page = 1;
            // A page size of 999999 means that, unless a caller sets one, a single page holds up
            // to 999999 rows.
            PageSize = 999999;
        }

        #endregion

        public Guid? InstitutionId { get; set; }
        public string OrderColumn { get; set; }
        public bool IsOrderAscending { get; set; }
        public int PageSize { get; set; }
        public int Page { get; set; }
        public bool IsDaemonRunning { get; set; }
        public List<Guid> StateColumns { get; set; }
        public Guid? DistributorID { get; set; }
        public string DistributorInstituttionCode { get; set; }
        public string ProfileValue { get; set; }
        public bool? DisableTO { get; set; }
        public List<string> G2NProfileColumns { get; set; }
        public bool FilterTenderNonAplicable { get; set; }
        public string InstitutionSearch { get; set; }
        public List<Guid> Distributors { get; set; }
        public List<Guid> Owners { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public List<Guid> Types { get; set; }
        public List<Guid> States { get; set; }
        public List<Guid> GeoUnits { get; set; }
        public List<Guid> Products { get; set; }
        public List<string> Columns { get; set; } // can contain one of the following: (defaultColumns, allProfileColumns, allCustomColumns)
        public List<string> InstitutionColumns { get; set; } // can contain one of the following: (defaultColumns, allProfileColumns, allCustomColumns, profile_{0}, custom_{0})
        public List<string> ProfileColumns { get; set; }
        public List<string> ItemColumns { get; set; } // can contain one of the following: (defaultColumns, allProfileColumns, allCustomColumns, profile_{0}, custom_{0})
        public List<string> MappingColumns { get; set; } // can contain one of the following: (defaultColumns, allProfileColumns, allCustomColumns, profile_{0}, custom_{0})
        public List<G2NDiscountDistribInstDto> Institutions { get; set; }

        #region IXmlSerializable Members

        /// <summary>
        /// A null schema is the usual return value for IXmlSerializable implementations.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// A null reader returns at once and leaves every property unchanged.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            if (reader == null)
                return;

            // ReadOuterXml consumes the current element and all its content. Descendants on the
            // parsed document includes the root itself, so First() returns that outer element.
            var root = System.Xml.Linq.XDocument.Parse(reader.ReadOuterXml()).Descendants().First();

            // A missing element makes Element return null, and reading .Value then throws. The
            // catch turns that into an empty string.
            try { InstitutionSearch = root.Element("institution-search").Value; }
            catch { InstitutionSearch = String.Empty; }

            // Parsing expects the dd/MM/yyyy form that WriteXml writes in the current culture.
            try { DateFrom = DateTime.ParseExact(root.Element("DateFrom").Value, "dd/MM/yyyy", CultureInfo.CurrentCulture); }
            catch { DateFrom = DateTime.MinValue; }

            // A missing or malformed DateTo becomes DateTime.MaxValue, just as DateFrom falls back
            // to MinValue. So after ReadXml both dates are always set, never null.
            try { DateTo = DateTime.ParseExact(root.Element("DateTo").Value, "dd/MM/yyyy", CultureInfo.CurrentCulture); }
            catch { DateTo = DateTime.MaxValue; }

            // Each list is reset to empty first, so a missing container element gives an empty
            // list, not null. A single malformed Guid throws FormatException, and the whole list
            // is discarded. For example, owners "a-valid-guid, xyz" yield an empty Owners list,
            // not one entry.
            try
            {
                Owners = new List<Guid>();
                XElement elOwners = root.Element("Owners");
                if (elOwners != null)
                {
                    Owners = new List<Guid>(from el in elOwners.Elements("Owner") select new Guid(el.Value));
                }
            }
            catch { Owners = new List<Guid>(); }

            try
            {
                States = new List<Guid>();
                XElement elStates = root.Element("States");
                if (elStates != null)
                {
                    States = new List<Guid>(from el in elStates.Elements("State") select new Guid(el.Value));
                }
            }
            catch { States = new List<Guid>(); }

            try
            {
                Types = new List<Guid>();
                XElement elTypes = root.Element("Types");
                if (elTypes != null)
                {
                    Types = new List<Guid>(from el in elTypes.Elements("Type") select new Guid(el.Value));
                }
            }
            catch { Types = new List<Guid>(); }
        }

        /// <summary>
        /// Types, States and Owners must be non-null here, because each one is enumerated. A null
        /// DateFrom or DateTo is skipped, so ReadXml later gives it the MinValue or MaxValue
        /// fallback.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {

            writer.WriteElementString("institution-search", this.InstitutionSearch);
            if (DateFrom.HasValue)
                writer.WriteElementString("DateFrom", this.DateFrom.Value.ToString("dd/MM/yyyy"));
            if (DateTo.HasValue)
                writer.WriteElementString("DateTo", this.DateTo.Value.ToString("dd/MM/yyyy"));

            writer.WriteStartElement("Types");
            foreach (var t in this.Types) writer.WriteElementString("Type", t.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("States");
            foreach (var s in this.States) writer.WriteElementString("State", s.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Owners");
            foreach (var o in this.Owners) writer.WriteElementString("Owner", o.ToString());
            writer.WriteEndElement();
        }

        #endregion
    }
}
