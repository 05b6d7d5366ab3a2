/*
 * Describes a tracking period by title and by its start, end and close dates. Of these dates, only
 * DateWarn is nullable.
 */
namespace Dalnetix.TrackingDiary.Service.Contract.Dto
{
    using Dalnetix.Core.Dto;
    using System;

    public class TrackingPeriodDto : ObjectWithIdDto
    {
        public virtual string Title { get; set; }
        public virtual DateTime? DateWarn { get; set; }
        public virtual DateTime DateClose { get; set; }
        public virtual DateTime DateStart { get; set; }
        public virtual DateTime DateEnd { get; set; }
    }
}
