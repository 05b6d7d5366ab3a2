namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Detail view of an activity type whose Is* flags are read from ActivityGroupKey, compared
    /// case-insensitively with the invariant culture, so "PersonVisit" and "personvisit" both
    /// match.
    /// </summary>
    public class ActivityTypeDetailDto : ActivityTypeDto
    {
        public ActivityTypeDetailDto()
        {
        }

        /// <summary>
        /// Passes the id to the base type. The parameterless constructor above stays for
        /// serializers and mapping code that build the object before filling it.
        /// </summary>
        public ActivityTypeDetailDto(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// Short cut for the activity type.
        /// </summary>
        public virtual string ShortCut { get; set; }

        /// <summary>
        /// The activity group (ie. PersonVisit, AssessmentVisit, MultiTarget etc.)
        ///  for this activity type
        /// </summary>
        public virtual string ActivityGroupKey { get; set; }

        /// <summary>
        /// Can activities of this type have CR's attached to it when it
        /// is created "offline" (ie. through web service calls to ACR)?
        /// </summary>
        public override bool CanHaveCr { get; set; }

        /// <summary>
        /// Can activities of this type have multiple CR's attached to them
        /// </summary>
        public virtual bool AllowMultipleCr { get; set; }

        /// <summary>
        /// Specifies whether activities of this type will be visits or not
        /// </summary>
        public virtual bool IsVisit { get; set; }

        /// <summary>
        /// References the ActivityTypeDetail for the activity
        /// </summary>
        public virtual Guid ActivityTypeDetailId { get; set; }

        /// <summary>
        /// Is it allowed to create multiday activities of this type
        /// </summary>
        public virtual bool AllowMultiday { get; set; }

        /// <summary>
        /// This activity type have been marked as a type of
        /// activities that can have the virtual call feature enabled.
        /// </summary>
        public virtual bool AllowVirtualCall { get; set; }

        /// <summary>
        /// This activity type is created as a system activity (such as a Virtual call).
        /// </summary>
        public virtual bool IsSystemActivity { get; set; }

        /// <summary>
        /// Is the activity type part of the double visit activity key.
        /// Doublevisitwithassessment means that detailing and assessment is done
        /// in the same visit for the same person.
        /// </summary>
        public virtual bool IsDoubleVisitWithAssessment => "DoubleVisitWithAssessment".Equals(this.ActivityGroupKey, StringComparison.InvariantCultureIgnoreCase);

        /// <inheritdoc/>
        public override bool IsDoubleVisitSummary =>
            base.IsDoubleVisitSummary
            || "DoubleVisitSummary".Equals(this.ActivityGroupKey, StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// Is the activity type part of the double visit notarget activity key.
        /// DoubleVisitNoTarget allow the user to visit another target (a person)
        /// when they visit an institution.
        /// </summary>
        public virtual bool IsDoubleVisitNoTarget => "DoubleVisitNoTarget".Equals(this.ActivityGroupKey, StringComparison.InvariantCultureIgnoreCase);
    
        /// <inheritdoc/>
        public override bool IsPersonVisit => 
            base.IsPersonVisit 
            || "personvisit".Equals(this.ActivityGroupKey, StringComparison.InvariantCultureIgnoreCase);

        /// <inheritdoc/>
        public override bool IsInstitutionVisit => 
            base.IsInstitutionVisit 
            || "institutionvisit".Equals(this.ActivityGroupKey, StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// Is the activity type part of the multi target activity key.
        /// Multi target activity types can target more than one person and / or institution per activity.
        /// </summary>
        public virtual bool IsMultiTarget => "multitarget".Equals(this.ActivityGroupKey, StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// Is the activity type part of the other activity key.
        /// </summary>
        public virtual bool IsOther => "other".Equals(this.ActivityGroupKey, StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// Is the instance of ActivityTypeDetail used in activity state machine
        /// </summary>
        public virtual bool UsedInStateMachine { get; set; }

        /// <summary>
        /// A serialized list with the possible duration values .
        /// </summary>
        public virtual List<decimal> PercentageDurationlist { get; set; }

        /// <summary>
        /// The default value in the selection list
        /// </summary>
        public virtual decimal? DefaultPercentage { get; set; }

        /// <summary>
        /// Specifies whether or not activities of this type should display
        /// duration during creation or not.
        /// </summary>
        public virtual bool ShowPercentageDuration { get; set; }

        /// <summary>
        /// Can activities of this type have CLM's attached to them.
        /// </summary>
        public virtual bool CanHaveClm { get; set; }

        /// <summary>
        /// Activity type valid from
        /// </summary>
        public virtual DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Activity type valid to
        /// </summary>
        public virtual DateTime? ValidTo { get; set; }

        /// <summary>
        /// Set per request for the calling user rather than stored on the type. A copy made by
        /// Clone keeps whatever value was set at the time.
        /// </summary>
        public bool AllowedForUser { get; set; }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone is shallow. PercentageDurationlist is therefore shared with the
            // original, so adding to one list changes both. Copy the list before editing it.
            return this.MemberwiseClone() as ActivityTypeDetailDto ;
        }
    }
}
