/*
 * Flat record of one activity as passed by the service: its type, notes, status flags, dates and
 * times, owner, subject, rep, CR flags, targets and last change. It is also the base of the
 * detailed activity record and the item type of schedule days.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivitySimpleDto : ObjectWithIdDto
    {
        public ActivitySimpleDto()
        {
            // SubjectId is nullable but starts as Guid.Empty rather than null, so a null test sees
            // a value until it is cleared.
            SubjectId = Guid.Empty;
        }

        public virtual ActivityType Type { get; set; }

        public virtual string ActivityNote { get; set; }

        public virtual string PlanNote { get; set; }

        public virtual string ActivityStatus { get; set; }

        public virtual bool IsClosed { get; set; }

        public virtual bool IsCompleted { get; set; }

        /// <summary>
        /// Pre-formatted text; it is not derived from DateFrom or DateTo in this class.
        /// </summary>
        public string FormatedFromTo { get; set; }

        /// <summary>
        /// Date, DateFrom and DateTo are set independently; none is computed from the others here.
        /// </summary>
        public virtual DateTime Date { get; set; }

        public virtual DateTime DateFrom { get; set; }

        public virtual DateTime DateTo { get; set; }

        public virtual DateTime? TimeStart { get; set; }

        public virtual DateTime? TimeEnd { get; set; }

        public virtual string TimeRange { get; set; }

        public virtual Guid ActivityTypeId { get; set; }

        public virtual ActivityTypeDetailDto ActivityTypeDetail { get; set; }

        public virtual string ActivityTypeName { get; set; }

        public virtual Guid? GeoUnitId { get; set; }

        public virtual string GeoUnitType { get; set; }

        public virtual Guid OwnerId { get; set; }

        public virtual string OwnerName { get; set; }

        public virtual Guid? SubjectId { get; set; }

        public virtual string SubjectName { get; set; }

        public virtual bool HasContactReport { get; set; }

        public virtual bool IsContactReportClosed { get; set; }

        public virtual Guid? WorkplaceId { get; set; }

        /// <summary>
        /// Computed on each read against the local clock and not stored; an activity whose DateFrom
        /// equals now counts as future. It has no setter, so it cannot be written during
        /// deserialization.
        /// </summary>
        public virtual bool IsFuture => DateFrom >= DateTime.Now;

        public virtual bool CanHaveCR { get; set; }

        public virtual Guid? RepId { get; set; }

        public virtual string RepName { get; set; }

        public string CustomProfileValue { get; set; }

        public virtual string SubjectAddress { get; set; }

        public virtual string SubjectEmail { get; set; }

        public virtual string SubjectIco { get; set; }

        public virtual decimal? PercentageDuration { get; set; }

        public virtual bool ShowPreview { get; set; }

        public virtual OrderedKeyNameDto FSMState { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned.
        /// </summary>
        public virtual List<ActivityTargetDto> Targets { get; set; }

        public virtual DateTime? LastChange { get; set; }
    }
}
