namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Contains all planner related settings for a user.
    /// </summary>
    public class PlannerSettingsDto
    {
        /// <summary>
        /// Flag indicating whether the day summary is visible or not.
        /// </summary>
        public bool ShowDaySummary { get; set; }

        /// <summary>
        /// Specifies whether the user can close a date or not in the planner.
        /// </summary>
        public bool CloseDaysInPlanner { get; set; }

        /// <summary>
        /// Flag indicating whether the activity map (i.e. Google maps package) is visible or not.
        /// </summary>
        public bool ShowActivityMap { get; set; }

        /// <summary>
        /// Specifies whether the user is allowed to create multiday activities in the weekend or not.
        /// </summary>
        public bool ValidateActivityInWeekend { get; set; }

        /// <summary>
        /// Gets or sets the export template for activity type key value pairs.
        /// Key is the activity type ID and the value is the export template id.
        /// </summary>
        public IList<KeyValuePair<Guid, Guid>> ExportTemplateForActivityType { get; set; }

        /// <summary>
        /// Gets or sets the activity planner second row content fieldIds
        /// </summary>
        public string ActivitySecondRowContent { get; set; }

        /// <summary>
        /// Gets or sets the activity planner third row content fieldIds
        /// </summary>
        public string ActivityThirdRowContent { get; set; }

        /// <summary>
        /// Gets or sets the custom profile id
        /// </summary>
        public Guid CustomProfileId { get; set; }

        /// <summary>
        /// Gets or sets a boolean value that determines whether the manager user should be
        /// included in the repsList or not.
        /// </summary>
        public bool IncludeManagerInRepsList { get; set; }

        /// <summary>
        /// Gets or sets a comma list with identifiers for the user types that 
        /// should be included when the repsList is fetched.
        /// </summary>
        public IList<string> UserTypesForRepsList { get; set; }

        /// <summary>
        /// Specifies whether the activity planner should filter activity 
        /// types based on the lov
        /// </summary>
        public bool FilterActivityTypes { get; set; }

        /// <summary>
        /// Gets or sets a comma separated list with activity type ids that 
        /// defines the sorting of the activity type list.
        /// </summary>
        public string ActivityTypesSorting { get; set; }

        /// <summary>
        /// Gets or sets a boolean value that determins whether it is allowed to create call activities.
        /// </summary>
        public bool AllowCreateCallActivity { get; set; }

        /// <summary>
        /// Gets or sets a comma list with identifiers for the activity types that 
        /// should be included when a call activity is created on a person.
        /// </summary>
        public IList<string> CallActivityTypesForPersons { get; set; }

        /// <summary>
        /// Gets or sets a comma list with identifiers for the activity types that 
        /// should be included when a call activity is created on an institution.
        /// </summary>
        public IList<string> CallActivityTypesForInstitutions { get; set; }

        /// <summary>
        /// Gets or sets a text template that is used as the subject
        /// when the system is sending a virtual call invitation.
        /// The text can provide a set of placeholders such as:
        /// @@@VIRTUALCALLURL@@@ = A reference in the subject to the chosen virtual call link
        /// @@@VIDEOCALLURL@@@ = A reference in the subject to a link to perform the video call in the mobile app
        /// @@@TIME@@@ = The start time of the activity
        /// @@@DATE@@@ = The start date of the activity
        /// 
        /// Example: Hi, please join the meeting on @@@VIRTUALCALLURL@@@ at @@@TIME@@@ @@@DATE@@@
        /// </summary>
        public string VirtualCallInvitationSubjectTemplate { get; set; }

        /// <summary>
        /// Gets or sets a text template that is used as the body in a virtual call invitation.
        /// </summary>
        public string VirtualCallInvitationBodyTemplate { get; set; }

        /// <summary>
        /// Gets or sets a boolean value that determines whether we should use the new behavoir when calculating an activity users subordinates.
        /// </summary>
        public bool ReadSubordinatesFromDataOwners { get; set; }

        /// <summary>
        /// This is a key value dictionary which will contain mapping between QNR key with Event key for qnr submission.
        /// </summary>
        public Dictionary<string, string> NotifEventsForQuestionaireKeys { get; set; }
    }
}
