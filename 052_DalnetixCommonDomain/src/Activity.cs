using System;
using System.Collections.Generic;

using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Activity class
    /// </summary>
	[Serializable]
    public class Activity : BusinessEntity
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public Activity()
        {
            // Stamps the Activity type number and creates the three history and result lists.
            this.BeTypeNumber = (int)BeTypes.Activity;
            Results = new List<StdQnrResult>();
            Log = new List<ActivityStateLog>();
            States = new List<ActivityState>();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so BeTypeNumber is set and the lists start empty.
        /// </summary>
        public Activity(Guid id)
            : this()
        {
            this.Id = id;
        }

        /// <summary>
		/// Comment about the activity
		/// </summary>
		public virtual string ActivityNote { get; set; }

		/// <summary>
		/// Status of the report
		/// </summary>
        public virtual ActivityRepStatus ActivityRepStatus { get; set; }

		/// <summary>
		/// Indicates whether the activity is closed
		/// </summary>
		public virtual int Closed { get; set; }

		/// <summary>
		/// Indicates whether the activity is completed
		/// </summary>
		public virtual int Completed { get; set; }

		/// <summary>
		/// Closing date of the activity
		/// </summary>
		public virtual DateTime? DateClosed { get; set; }

		/// <summary>
		/// Activity whose this is the report
		/// </summary>
		public virtual Guid? PlanActivityId { get; set; }

		/// <summary>
		/// Comment about the plan
		/// </summary>
		public virtual string PlanNote { get; set; }

		/// <summary>
		/// End time of the activity
		/// </summary>
		public virtual DateTime? TimeEnd { get; set; }

		/// <summary>
		/// Time range of the activity: AM, PM, FD
		/// </summary>
		public virtual ActivityTimeRange TimeRange { get; set; }

		/// <summary>
		/// Start time of the activity
		/// </summary>
		public virtual DateTime? TimeStart { get; set; }

		/// <summary>
		/// Start date of the activity
		/// </summary>
		public virtual DateTime DateFrom { get; set; }

		/// <summary>
		/// End date of the activity
		/// </summary>
		public virtual DateTime DateTo { get; set; }

		/// <summary>
		/// Type of the activity
		/// </summary>
		public virtual DramerexType ActivityType { get; set; }

		/// <summary>
		/// Geounit
		/// </summary>
		public virtual GeoUnit Geounit { get; set; }

		/// <summary>
		/// Specialization of the visit subject
		/// </summary>
		public virtual Specialization Specialization { get; set; }

		/// <summary>
		/// Owner of the activity
		/// </summary>
		public virtual User Owner { get; set; }

		/// <summary>
		/// Object type $(ENUM:RefObjectTypesEnum)
		/// </summary>
		public virtual int RefObjectType { get; set; }

		/// <summary>
		/// Object associated with the activity (Institution, InstOrgunit,...)
		/// </summary>
		public virtual Guid? RelBe2 { get; set; }

		/// <summary>
		/// Object type
		/// </summary>
		public virtual int? Relbe2Type { get; set; }

		/// <summary>
		/// Results of the activity
		/// </summary>
		public virtual IList<StdQnrResult> Results { get; set; }

		/// <summary>
		/// Status change history.
		/// </summary>
		public virtual IList<ActivityStateLog> Log { get; set; }

        /// <summary>
        /// Status change history.
        /// </summary>
        public virtual IList<ActivityState> States { get; set; }

		/// <summary>
		/// Activity progress percentage
		/// </summary>
        public virtual decimal? PercentageDuration { get; set; }

        /// <summary>
        /// Targets
        /// </summary>
        public virtual IList<ActivityTarget> Targets { get; set; }

        /// <summary>
        /// Id of Contract
        /// </summary>
        public virtual Guid? ContractId { get; set; }
    }

}
