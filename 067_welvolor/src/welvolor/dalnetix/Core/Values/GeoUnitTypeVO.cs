/*
 * Value object with a type name and key, deriving from BaseVO rather than TypeVO and defining its
 * own TypeKey.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class GeoUnitTypeVO : BaseVO
    {
        public GeoUnitTypeVO() : base() { }

        public GeoUnitTypeVO(Guid pId)
        {
            this.Id = pId;
        }


        public string TypeName { get; set; }
        public string TypeKey { get; set; }

    }
}
