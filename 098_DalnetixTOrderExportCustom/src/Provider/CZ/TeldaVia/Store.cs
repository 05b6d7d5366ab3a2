/*
 * Builds a Store from a store element: id and location come from attributes, the type is parsed
 * from the state attribute, and the amount from the element's text.
 */
using System;
using System.Xml.Linq;
using System.Globalization;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal class Store
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<Store>();

		public string Id { get; set; }

		public string Location { get; set; }

		public StoreType Type { get; set; }

		public int Amount { get; set; }

		public static Store Deserialize(XElement element)
		{
			var store = new Store();
			store.Id = element.Attribute("id").Value;
			store.Location = element.Attribute("location").Value;
			// The state text must name a StoreType member, matched case-sensitively, or Enum.Parse
			// throws.
			store.Type = (StoreType)Enum.Parse(typeof(StoreType), element.Attribute("state").Value);

			try
			{
				// Empty text gives 0; otherwise the text is read as an en-US double and truncated,
				// so "2.9" gives 2. A FormatException is logged and rethrown.
				store.Amount = String.IsNullOrEmpty(element.Value) ? 0 : (int)double.Parse(element.Value, new CultureInfo("en-US"));
			}
			catch (FormatException)
			{
				Log.Error("TeldaVia: Can't parse store amount value '{0}'", element.Value);
				throw;
			}

			return store;
		}
	}
}
