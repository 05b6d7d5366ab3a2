/*
 * One entry in an activity's state history: owner, the state entered, the date, and the latitude
 * and longitude recorded with it.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivityStateLogDto : ObjectWithIdDto
    {
        public virtual Guid Owner { get; set; }
        public virtual OrderedKeyNameWithExtIdDto State { get; set; }
        public virtual DateTime Date { get; set; }
        /// <summary>
        /// Coordinates are non-nullable decimals, so an entry that is never given a position holds
        /// zeros.
        /// </summary>
        public virtual decimal Latitude { get; set; }
        public virtual decimal Longitude { get; set; }
    }
}
