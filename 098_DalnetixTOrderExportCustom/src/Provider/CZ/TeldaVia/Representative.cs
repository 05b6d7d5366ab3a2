/*
 * Builds a Representative from one rep element, taking the id attribute and four child element
 * texts.
 */
using System;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal class Representative
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public string Email { get; set; }

		public string EmailContact { get; set; }

		public string Phone { get; set; }

		public static Representative Deserialize(XElement el)
		{
			return new Representative()
			{
				Id = el.Attribute("Id")?.Value ?? el.Attribute("id").Value,
				Name = el.Element("repName").Value,
				Email = el.Element("repEmail").Value,
				EmailContact = el.Element("repEmailContact").Value,
				Phone = el.Element("repTel").Value,
			};
		}
	}
}
