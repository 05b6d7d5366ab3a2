/*
 * Reads a conditional formatting list from an XML string into an AttributeDto. Parse wraps the
 * string in an XmlReader and hands it to ReadXml, which loads the whole document.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Dto.Helper
{
	public static class AttributeExt
	{
		public static AttributeDto Parse(string set)
		{
			using (StringReader sr = new StringReader(set))
			using (XmlReader reader = XmlReader.Create(sr))
			{
				var results = new AttributeDto();

				results.ReadXml(reader);
				return results;
			}
		}

		private static void ReadXml(this AttributeDto dto, XmlReader reader)
		{
			// The root element must be named data. The cond-formats element is optional, and when
			// it is absent Formats stays unset.
			XElement formatsElement = XDocument.Load(reader).
				Element("data").
				Element("cond-formats");

			if (formatsElement != null)
			{
				List<FormatDto> itms = new List<FormatDto>();

				foreach (XElement elm in formatsElement.Elements("format"))
				{
					// A format without a value attribute throws here and is skipped by the empty
					// catch; missing app, forecolor or backcolor attributes just become null.
					try
					{
						itms.Add(new FormatDto
						{
							Value = elm.Attribute("value").Value,
							Application = elm.Attribute("app") == null ? null : elm.Attribute("app").Value,
							ForeColor = elm.Attribute("forecolor") == null ? null : elm.Attribute("forecolor").Value,
							BackColor = elm.Attribute("backcolor") == null ? null : elm.Attribute("backcolor").Value,
						});
					}
					catch
					{ }
				}

				dto.Formats = itms;
			}
		}
	}
}
