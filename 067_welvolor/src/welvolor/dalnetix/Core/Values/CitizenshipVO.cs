/*
 * Change-notifying value object linking a PersonVO to a GeoUnitVO; its auto-properties do not
 * raise PropertyChanged themselves.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class CitizenshipVO : BaseNotificationVO
    {
        public CitizenshipVO()
            : base() { }

        public CitizenshipVO(Guid pId)
        {
            this.Id = pId;
        }

        public PersonVO Person { get; set; }
        public GeoUnitVO GeoUnit { get; set; }
    }
}
