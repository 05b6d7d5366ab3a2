/*
 * Builds a Product from one product XML element by copying five child element texts and turning
 * each store child into a Store; ProductResponse calls it once per product.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal class Product
	{
		public string PhoenixCode { get; set; }

		public string PdkCode { get; set; }

		public string SuklCode { get; set; }

		public string EanCode { get; set; }

		public string ProductName { get; set; }

		public List<Store> Stores { get; set; }

		public static Product Deserialize(XElement element)
		{
			// A missing phoe, pdk, suklCode, eanCode or productName child throws a
			// NullReferenceException; no store children just gives an empty list.
			return new Product
			{
				PhoenixCode = element.Element("phoe").Value,
				PdkCode = element.Element("pdk").Value,
				SuklCode = element.Element("suklCode").Value,
				EanCode = element.Element("eanCode").Value,
				ProductName = element.Element("productName").Value,
				Stores = element.Elements("store").Select(el => Store.Deserialize(el)).ToList(),
			};
		}
	}
}
