/*
 * A flat snapshot of an activity's fields: references, schedule dates and times, plan and notes,
 * completion and closing flags, report status, and who created or changed the values and when. It
 * points to the activity through the ActivityId Guid rather than an ActivityVO reference. It has
 * only a parameterless constructor and no logic beyond a fixed SyncName.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ActivityHistoryVO : BaseVO
    {
        public ActivityHistoryVO()
        {
        }

        public override string SyncName
        {
            get { return "ActivityHistory"; }
        }

        public Guid ActivityId{get;set;}

        /// <summary>
        /// The referenced objects and Owner are typed as IValueObject, so any kind of value object
        /// can be stored and readers must cast to use it.
        /// </summary>
        public IValueObject ReferencedObject { get; set; }

        public IValueObject ReferencedRelatedObject1 { get; set; }

        public IValueObject ReferencedRelatedObject2 { get; set; }

        public IValueObject Owner { get; set; }

        public ActivityTypeVO Type { get; set; }

        public GeoUnitVO District { get; set; }

        public SpecializationVO Specialization { get; set; }

        public ScheduleDayVO ScheduleDay { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        public DateTime TimeStart { get; set; }

        public DateTime TimeEnd { get; set; }

        public ActivityVO.ActivityTimeRangeType TimeRange { get; set; }

        public string PlanNote { get; set; }

        public ActivityVO PlanNextActivity { get; set; }

        public string Notes { get; set; }

        public bool Completed { get; set; }

        public bool Closed { get; set; }

        public DateTime DateClosed { get; set; }

        public ActivityVO.ActivityReportStatus ReportStatus { get; set; }

        public UserVO ValueCreatedUser { get; set; }
        public DateTime ValueCreatedDate { get; set; }
        public UserVO ValueChangedUser { get; set; }
        public DateTime ValueChangedDate { get; set; }

        public string ValueFlag { get; set; }
        public ObjectOrigin ValueOrigin { get; set; }
    }	
}
