/*
 * Converts core city and street value objects into the admin tool's address VOs, flattening
 * referenced objects into plain ids and names; null input yields null.
 */
using Welvolor.Dalnetix.AdminTool.VO.Address;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class AddressFactory
    {
        public static CityVO CreateCityVO(welvolor.dalnetix.Core.Values.CityVO proxyObject)
        {
            if (proxyObject == null) {
                return null;
            }

            var city = new CityVO(proxyObject.Id);

            city.Name = proxyObject.Name;
            city.IdNo1 = proxyObject.Idno1;
            // Without a Geounit the city's GeoUnitId stays at the VO's default.
            if (proxyObject.Geounit != null) {
                city.GeoUnitId = proxyObject.Geounit.Id;
            }

            return city;
        }

        public static StreetVO CreateStreetVO(welvolor.dalnetix.Core.Values.StreetVO proxyObject)
        {
            if (proxyObject == null) {
                return null;
            }

            var street = new StreetVO(proxyObject.Id);

            street.Name = proxyObject.Name;
            street.IdNo1 = proxyObject.Idno1;
            street.Zip = proxyObject.ZipCode;
            // CityId and CityName are both taken from the referenced city, or both left unset when
            // it is missing.
            if (proxyObject.City != null) {
                street.CityId = proxyObject.City.Id;
                street.CityName = proxyObject.City.Name;
            }

            return street;
        }
    }
}
