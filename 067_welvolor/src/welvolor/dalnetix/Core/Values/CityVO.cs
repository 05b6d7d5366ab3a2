/*
 * Value object for a city: a name, an Idno1 string and its GeoUnitVO, with constructors that
 * forward to BaseVO.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class CityVO : BaseVO
    {
        public string Name { get; set; }
        public string Idno1 { get; set; }
        public GeoUnitVO Geounit { get; set; }
        public CityVO() : base() { }
        public CityVO(Guid pId) : base(pId) { }
    }
}
