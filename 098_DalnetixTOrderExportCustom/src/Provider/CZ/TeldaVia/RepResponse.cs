/*
 * Reads representatives from the body's rep elements, running only after Response.Deserialize has
 * seen an Ok status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal class RepResponse : Response
	{
		public IList<Representative> Representatives { get; set; }

		protected override void DeserializeInternal(XElement response)
		{
			Representatives = response.Element("body").Elements("rep").Select(Representative.Deserialize).ToList();
		}
	}
}
