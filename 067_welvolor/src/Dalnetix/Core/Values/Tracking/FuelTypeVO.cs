/*
 * Type value for fuel kinds that fixes its Group to the fuel-type group, with an id constructor
 * that sets Id directly.
 */
using System;

using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Tracking
{
    public class FuelTypeVO : TypeVO
    {
        public FuelTypeVO() : base() { }
        public FuelTypeVO(Guid pId)
        {
            base.Id = pId;
        }

        public override TypeGroup Group
        {
            get { return TypeGroup.FuelType; }
        }
    }
}
