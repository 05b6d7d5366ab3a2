/*
 * Adds to the address-type list a lookup of the first business address, returning null when no
 * entry has that flag.
 */
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects.StaticLists;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class AddressTypeSL : DramerexTypeSL<AddressTypeVO>
    {
        public static AddressTypeVO GetBusinessAddress()
        {
            return Instance.List.FirstOrDefault(vo => vo.IsBusinessAddress);
        }
    }
}
