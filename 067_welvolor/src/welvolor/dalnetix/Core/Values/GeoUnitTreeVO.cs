/*
 * Value object holding three GeoUnitVO links named Root, Child and Parent.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class GeoUnitTreeVO : BaseVO
    {
        public GeoUnitVO Root { get; set; }
        public GeoUnitVO Child { get; set; }
        public GeoUnitVO Parent { get; set; }
    }
}
