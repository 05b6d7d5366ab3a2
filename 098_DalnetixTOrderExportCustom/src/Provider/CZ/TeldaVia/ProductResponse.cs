/*
 * Reads the product list from the response body, running only after Response.Deserialize has seen
 * an Ok status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal class ProductResponse : Response
	{
		public List<Product> Products { get; set; }

		protected override void DeserializeInternal(XElement response)
		{
			var body = response.Element("body");

			// Each product element is handed to Product.Deserialize.
			Products = body.Elements("product").Select(el => Product.Deserialize(el)).ToList();
		}
	}
}
