/*
 * Describes a diary with an id, the tracking period it covers, a status string and an optional
 * ReopenedTo date.
 */
namespace Dalnetix.TrackingDiary.Service.Contract.Dto
{
    using Dalnetix.Core.Dto;
    using System;

    public class TrackingDiaryDto : ObjectWithIdDto
    {
        public virtual TrackingPeriodDto TrackingPeriod { get; set; }
        public virtual string Status { get; set; }
        public virtual DateTime? ReopenedTo { get; set; }
    }
}
