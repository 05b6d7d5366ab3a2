/*
 * Flat record of one call for reporting, with the caller's details nested in a CallerDto.
 */
using System;

namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class CallDto
    {
        public Guid UserId { get; set; }

        public CallerDto CallerId { get; set; }

        public bool IsMissed { get; set; }

        public DateTime Started { get; set; }

        /// <summary>
        /// A DateTime that is never assigned stays at DateTime.MinValue.
        /// </summary>
        public DateTime PickedUp { get; set; }

        public DateTime HangedUp { get; set; }

        public bool IsHangedUpByCaller { get; set; }

        public bool IsOutgoing { get; set; }
    }
}
