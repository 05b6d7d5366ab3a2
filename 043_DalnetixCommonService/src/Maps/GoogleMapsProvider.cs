/*
 * Builds a Google Maps search link from the address lines, ZIP and city, joined by spaces and
 * URL-escaped, with no remote call.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Maps;
using System;
using System.Threading.Tasks;

namespace Dalnetix.Common.Service.Maps
{
	public class GoogleMapsProvider : IMapProvider
	{
		public Task<string> GetUrl(string name, AddressDto address)
		{
			var query = Uri.EscapeDataString($"{address.Line1} {address.Line2} {address.Line3} {address.Zip} {address.City}");
			return Task.FromResult("https://www.google.com/maps/search/?api=1&query=" + query);
		}
	}
}
