using System;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// ActivityTypeDetail class
    /// </summary>
	[Serializable]
    public class ActivityTypeDetail : BusinessEntity
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public ActivityTypeDetail()
        {
            // Stamps the ActivityTypeDetail type number.
            this.BeTypeNumber = (int)BeTypes.ActivityTypeDetail;
        }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="id">Id of the ActivityTypeDetail</param>
        public ActivityTypeDetail(Guid id)
            : this()
        {
            // Chains to the default constructor, so BeTypeNumber is set when built from an id too.
            this.Id = id;
        }

		/// <summary>
		/// Shortcut key
		/// </summary>
		public virtual string ShortCut { get; set; }

        /// <summary>
        /// Key that groups activity types together.
        /// </summary>
        public virtual string ActivityGroupKey { get; set; }

		/// <summary>
		/// Allow call report
		/// </summary>
		public virtual bool CanHaveCr { get; set; }

		/// <summary>
		/// Allow multiple call report
		/// </summary>
		public virtual bool AllowMultipleCr { get; set; }

		/// <summary>
		/// Set call as visit
		/// </summary>
		public virtual bool IsVisit { get; set; }

		/// <summary>
		/// Activity type
		/// </summary>
		public virtual DramerexType ActivityType { get; set; }

        /// <summary>
        /// Used in state machine
        /// </summary>
        public virtual bool UsedInStateMachine { get; set; }

        /// <summary>
        /// Selectable progress percentages, stored as one string.
        /// </summary>
        public virtual string PercentageDurationlist { get; set; }
        /// <summary>
        /// Null means no default progress percentage is preset.
        /// </summary>
        public virtual decimal? DefaultPercentage { get; set; }
        /// <summary>
        /// Whether the progress percentage is shown for this type.
        /// </summary>
        public virtual bool ShowPercentageDuration { get; set; }
        /// <summary>
        /// Whether presentations can be used with activities of this type.
        /// </summary>
        public virtual bool CanHaveClm { get; set; }

		/// <summary>
		/// Allow activity to span multiple days
		/// </summary>
		public virtual bool AllowMultiday { get; set; }

		/// <summary>
		/// Is activity type allowing virtual calls
		/// </summary>
		public virtual bool AllowVirtualCall { get; set; }

		/// <summary>
		/// Is activity type system type, hard-coded browser logic for this type.
		/// </summary>
		public virtual bool IsSystemActivity { get; set; }

	}
}
