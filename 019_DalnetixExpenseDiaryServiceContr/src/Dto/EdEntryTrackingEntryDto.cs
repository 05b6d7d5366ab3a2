/*
 * Links an expense entry (EdEntryId) and a car to a tracking value, keeping the value both as text
 * and as its DTO.
 */
using Dalnetix.Core.Dto;
using Dalnetix.TrackingDiary.Service.Contract.Dto;
using System;

namespace Dalnetix.ExpenseDiary.Service.Contract.Dto
{
    public class EdEntryTrackingEntryDto :  ObjectWithIdDto
    {
        public virtual Guid EdEntryId { get; set; }
        public virtual Guid CarId { get; set; }
        public virtual string Value { get; set; }
        public virtual TrackingValueDto TrackingValue { get; set; }
    }
}
