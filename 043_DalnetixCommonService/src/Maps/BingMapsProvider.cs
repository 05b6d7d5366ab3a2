/*
 * Geocodes an address with the Azure Maps search client and turns the first match into a Bing Maps
 * link centred on that point and labelled with the given name.
 */
using Azure;
using Azure.Maps.Search;
using Azure.Maps.Search.Models;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Maps;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Dalnetix.Common.Service.Maps
{
	public class BingMapsProvider : IMapProvider
	{
		private const string AzureMapsKey = "<azure-maps-key>";
		public async Task<string> GetUrl(string name, AddressDto address)
		{
			var client = new MapsSearchClient(new Azure.AzureKeyCredential(AzureMapsKey));
			var response = await client.SearchAddressAsync($"{address.Line1} {address.Line2} {address.Line3} {address.Zip} {address.City}", Options).ConfigureAwait(false);

			// No match yields null instead of a link; Options asks for a single result, which is
			// the one used.
			if (!response.HasValue || response.Value.NumResults == 0)
				return null;

			var position = response.Value.Results[0].Position;
			var latitude = position.Latitude.ToString(CultureInfo.InvariantCulture);
			var longitude = position.Longitude.ToString(CultureInfo.InvariantCulture);
			name = Uri.EscapeDataString(name);

			// Invariant-culture formatting keeps a dot separator, as in 50.08, whatever the
			// server's culture.
			return $"https://www.bing.com/maps?sp=point.{latitude}_{longitude}_{name}&cp={latitude}~{longitude}&lvl=16.0";
		}

		private static readonly SearchAddressOptions Options = new SearchAddressOptions
		{
			Top = 1
		};
	}
}
