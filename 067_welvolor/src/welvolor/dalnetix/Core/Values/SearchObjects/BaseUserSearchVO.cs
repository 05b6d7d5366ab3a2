/*
 * Base for saved user search criteria that serialize to and from XML through IXmlSerializable. It
 * holds the fields common to all searches: districts by Id, contact hours, org-unit display
 * settings and trimmed address values. ReadXml parses the common elements and then hands the same
 * root element to the subclass's ReadChildXml. WriteXml writes the common elements in a fixed
 * order that ReadXml reads back.
 */
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace welvolor.dalnetix.Core.Values.SearchObjects
{
	public abstract class BaseUserSearchVO : IXmlSerializable
	{
		/// <summary>
		/// Round-trip format for contact times; sub-second parts and time zone are not written.
		/// </summary>
		private const string TimeFormat = "yyyy-MM-ddTHH:mm:ss";

		private string _addressLine1 = string.Empty;

		private string _city = string.Empty;

		private string _zip = string.Empty;

		private string _rc_ico = string.Empty;

		/// <summary>
		/// Called at the end of ReadXml with the root element already parsed, so subclasses read
		/// only their own elements.
		/// </summary>
		protected abstract void ReadChildXml(XElement root);

		protected BaseUserSearchVO()
		{
			// Lists start empty, not null, so WriteXml can iterate them on a new instance.
			Districts = new List<GeoUnitVO>();
			ContactHours = new List<ContactHoursDayDetailsVO>();
		}

		public bool ShowOrgUnit { get; set; }

		public int OrgUnitIndex { get; set; }

		public List<GeoUnitVO> Districts { get; set; }

		public List<ContactHoursDayDetailsVO> ContactHours { get; set; }

		public string AddressLine1
		{
			get
			{
				return _addressLine1;
			}
			set
			{
				// Setters trim the value, so a null value throws and never reaches the field.
				_addressLine1 = value.Trim();
			}
		}

		public string City
		{
			get
			{
				return _city;
			}
			set
			{
				_city = value.Trim();
			}
		}

		public string Zip
		{
			get
			{
				return _zip;
			}
			set
			{
				_zip = value.Trim();
			}
		}

		public string RC_ICO
		{
			get
			{
				return _rc_ico;
			}
			set
			{
				_rc_ico = value.Trim();
			}
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// A null reader leaves the object unchanged.
			if (reader == null)
			{
				return;
			}
			// Reads the whole current element, which moves the reader past it.
			XElement e = SerializationHelper.GetRootElement(reader);
			// The Districts and ContactHours elements must be present, or Element returns null and
			// the call throws. Each district is rebuilt from its Id only, with no other data.
			Districts = e.Element("Districts").Elements("GeoUnitVO").Select(
				(XElement el) => new GeoUnitVO(new Guid(el.Element("Id").Value))).ToList();
			// DayNo must be an integer and the times must match TimeFormat exactly in the
			// invariant culture, or parsing throws.
			ContactHours = (from el in e.Element("ContactHours").Elements("ContactHoursDayDetailsVO")
				let dayNo = int.Parse(el.Element("DayNo").Value)
				let timeFrom = DateTime.ParseExact(el.Element("TimeFrom").Value, TimeFormat, CultureInfo.InvariantCulture)
				let timeTo = DateTime.ParseExact(el.Element("TimeTo").Value, TimeFormat, CultureInfo.InvariantCulture)
				select new ContactHoursDayDetailsVO
				{
					DayNo = dayNo,
					TimeFrom = timeFrom,
					TimeTo = timeTo
				})
				.ToList();


			// Missing elements give defaults: false, -1 for OrgUnitIndex and an empty string for
			// the address fields.
			ShowOrgUnit = SerializationHelper.ParseBool(e, "ShowOrgUnit");
			OrgUnitIndex = SerializationHelper.ParseInt(e, "OrgUnitIndex");
			AddressLine1 = SerializationHelper.ParseString(e, "AddressLine1");
			Zip = SerializationHelper.ParseString(e, "Zip");
			RC_ICO = SerializationHelper.ParseString(e, "RC_ICO");
			// Reads City first and falls back to AddressCity; if neither is there, City keeps its
			// current value.
			XElement cityElement = e.Element("City") ?? e.Element("AddressCity");

			if (cityElement != null)
			{
				City = cityElement.Value;
			}
			ReadChildXml(e);
		}

		public virtual void WriteXml(XmlWriter writer)
		{
			if (writer == null)
			{
				return;
			}
			// Empty lists still write their container elements, which ReadXml needs.
			writer.WriteStartElement("Districts");
			foreach (GeoUnitVO district in Districts)
			{
				writer.WriteStartElement("GeoUnitVO");
				writer.WriteElementString("Id", district.Id.ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("ContactHours");
			foreach (ContactHoursDayDetailsVO contact in ContactHours)
			{
				writer.WriteStartElement("ContactHoursDayDetailsVO");
				writer.WriteElementString("DayNo", contact.DayNo.ToString());
				// Written with the same format and culture that ReadXml's ParseExact expects.
				writer.WriteElementString("TimeFrom", contact.TimeFrom.ToString(TimeFormat, CultureInfo.InvariantCulture));
				writer.WriteElementString("TimeTo", contact.TimeTo.ToString(TimeFormat, CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			// bool.ToString writes True or False, which bool.Parse accepts on read.
			writer.WriteElementString("ShowOrgUnit", ShowOrgUnit.ToString());
			writer.WriteElementString("OrgUnitIndex", OrgUnitIndex.ToString());
			writer.WriteElementString("AddressLine1", AddressLine1);
			writer.WriteElementString("City", City);
			writer.WriteElementString("Zip", Zip);
			writer.WriteElementString("RC_ICO", RC_ICO);
		}
	}
}
