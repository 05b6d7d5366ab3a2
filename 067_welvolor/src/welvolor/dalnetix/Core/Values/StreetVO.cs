/*
 * Describes a street with its name, zip code, city and an Idno1 string. The Guid constructor runs
 * the base constructor and then sets Id.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class StreetVO : BaseVO
    {
        public StreetVO()
            : base()
        { }

        public StreetVO(Guid pId)
            : base()
        {
            Id = pId;
        }

        public string Name { get; set; }
        public string ZipCode { get; set; }
        public CityVO City { get; set; }

        public string Idno1 { get; set; }

    }
}
