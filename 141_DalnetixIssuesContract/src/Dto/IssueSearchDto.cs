/*
 * Holds issue search filters and paging, and serializes part of them through IXmlSerializable.
 * WriteXml emits the institution id, the optional dates, four reference strings and the Types,
 * States and Owners id lists as child elements. ReadXml parses them back, with each field in its
 * own try block, so a missing or malformed element falls back to a default instead of failing the
 * whole read. GeoUnits, the three column lists and the paging values are neither written nor read,
 * so after a round trip they keep their constructor or earlier values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dalnetix.Issues.Contract.Dto
{
    public class IssueSearchDto : IXmlSerializable
    {
        public IssueSearchDto()

        {
			// ReadXml never sets Page or PageSize, so a deserialized search keeps these defaults
			// of page 1 and size 999999.
			Page = 1;
			PageSize = 999999;      
        }

        public Guid? InstitutionId { get; set; }

        public List<Guid> Owners { get; set; }

        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        public List<Guid> Types { get; set; }

        public List<Guid> States { get; set; }

        public string IssueNo { get; set; }

        public string InvoiceNo { get; set; }

        public string DepositNo { get; set; }

        public string InstitutionICO { get; set; }
       
		public List<Guid> GeoUnits { get; set; }

		public List<string> Columns { get; set; }

		public List<string> InstitutionColumns { get; set; }

		public List<string> ProfileColumns { get; set; }

		public int PageSize { get; set; }
		public int Page { get; set; }

		#region IXmlSerializable implementation
		public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
			if (reader == null)
				return;
			// ReadOuterXml consumes the whole current element and moves the reader past it, and
			// that copy is parsed as a separate document.
			var xdoc = System.Xml.Linq.XDocument.Parse(reader.ReadOuterXml());
            // The document's first descendant is its root element, so the lookups below search
            // that element's children.
            XElement xroot = xdoc.Descendants().First();
            // A missing element throws NullReferenceException and a malformed Guid throws
            // FormatException, and both end as null; an empty element leaves InstitutionId
            // unchanged.
            try { if (xroot.Element("institution-id").Value != "") this.InstitutionId = Guid.Parse(xroot.Element("institution-id").Value); } catch { this.InstitutionId = null; }
            // WriteXml emits dd/MM/yyyy in the current culture, and it is parsed with the same
            // pattern; a failure becomes MinValue, not null.
            try { this.DateFrom = DateTime.ParseExact(xroot.Element("DateFrom").Value, "dd/MM/yyyy", CultureInfo.CurrentCulture); } catch { this.DateFrom = DateTime.MinValue; }
            // A missing or unparsable DateTo becomes MaxValue; since WriteXml omits null dates, a
            // null DateFrom and DateTo read back as MinValue and MaxValue.
            try { this.DateTo = DateTime.ParseExact(xroot.Element("DateTo").Value, "dd/MM/yyyy", CultureInfo.CurrentCulture); } catch { this.DateTo = DateTime.MaxValue; }
            // A missing string element reads as an empty string rather than null.
            try { this.InstitutionICO = xroot.Element("ICO").Value; } catch { this.InstitutionICO = ""; }
            try { this.InvoiceNo = xroot.Element("InvoiceNo").Value; } catch { this.InvoiceNo = ""; }
            try { this.DepositNo = xroot.Element("DepositNo").Value; } catch { this.DepositNo = ""; }
            try { this.IssueNo = xroot.Element("IssueNo").Value; } catch { this.IssueNo = ""; }

            try
            {
                // The list is replaced, not appended to; one bad Guid throws during AddRange and
                // the catch leaves the whole list empty. For example, two valid Owner ids plus one
                // malformed id yield no owners.
                this.Owners = new List<Guid>();
                var elOwners = xroot.Element("Owners");
                // An absent Owners container yields an empty list, not null.
                if (elOwners != null) this.Owners.AddRange(elOwners.Elements("Owner").Select(el => new Guid(el.Value)));
            }
            catch { this.Owners = new List<Guid>(); }

            try
            {
                this.States = new List<Guid>();
                var elStates = xroot.Element("States");
                if (elStates != null) this.States.AddRange(elStates.Elements("State").Select(el => new Guid(el.Value)));
            }
            catch { this.States = new List<Guid>(); }
            try
            {
                this.Types = new List<Guid>();
                var elTypes = xroot.Element("Types");
                if (elTypes != null) this.Types.AddRange(elTypes.Elements("Type").Select(el => new Guid(el.Value)));
            }
            catch { this.Types = new List<Guid>(); }


		}

        public void WriteXml(XmlWriter writer)
        {
            // A null InstitutionId is written as an empty element, which ReadXml then skips.
            writer.WriteElementString("institution-id", this.InstitutionId == null ? "" : this.InstitutionId.Value.ToString());
            // Null dates are left out entirely, so ReadXml substitutes MinValue or MaxValue rather
            // than null.
            if (DateFrom != null) writer.WriteElementString("DateFrom", this.DateFrom.Value.ToString("dd/MM/yyyy"));
            if (DateTo != null) writer.WriteElementString("DateTo", this.DateTo.Value.ToString("dd/MM/yyyy"));
            writer.WriteElementString("ICO", this.InstitutionICO);
            writer.WriteElementString("InvoiceNo", this.InvoiceNo);
            writer.WriteElementString("DepositNo", this.DepositNo);
            writer.WriteElementString("IssueNo", this.IssueNo);

            // Each list is wrapped in a container element, such as Types, holding one child
            // element per Guid, the shape ReadXml looks for.
            writer.WriteStartElement("Types");
            foreach (var el in Types)
                writer.WriteElementString("Type", el.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("States");
            foreach (var el in States)
                writer.WriteElementString("State", el.ToString());
            writer.WriteEndElement();


            writer.WriteStartElement("Owners");
            foreach (var el in Owners)
                writer.WriteElementString("Owner", el.ToString());
            writer.WriteEndElement();
        }
        #endregion

 
	}
}
