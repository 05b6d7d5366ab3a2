/*
 * Builds a Mapy.cz search link at zoom 16 from the address lines, ZIP and city, joined by spaces
 * and URL-escaped.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Maps;
using System;
using System.Threading.Tasks;

namespace Dalnetix.Common.Service.Maps
{
	public class MapyCzMapsProvider : IMapProvider
	{
		public Task<string> GetUrl(string name, AddressDto address)
		{
			var query = Uri.EscapeDataString($"{address.Line1} {address.Line2} {address.Line3} {address.Zip} {address.City}");
			return Task.FromResult("https://mapy.cz/zakladni?z=16&q=" + query);
		}
	}
}
