/*
 * Typed, read-only view over the mobile planner's settings data. The constructor copies Data from
 * an existing ModuleSetting. Each property then reads one named key through the base helpers
 * GetBoolValue, GetValue, GetGuidValue or GetKeyListValue. Because a helper is called on every
 * read, this class stores nothing beyond Data. Keys are public constants so other code can address
 * the same entries, and several of them have no typed property here. The subordinates key alone is
 * private.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    public class PlannerModuleSetting : ModuleSetting
    {
        public const string ShowDaySummaryKey = "show-day-summary";
        public const string CloseDaysInPlannerKey = "close-days-in-planner";
        public const string ShowActivityMapKey = "show-activity-map";
        public const string ValidateActivityInWeekendKey = "validate-activity-in-weekend";
        public const string ExportTemplateForActivityTypeKey = "export-template-for-activity-type";
        /// <summary>
        /// These two keys are short lower-case names without hyphens, unlike the other keys, and no
        /// property in this class reads them.
        /// </summary>
        public const string ActivityTypeIdKey = "activitytypeid";
        public const string ExportTemplateIdKey = "templateid";
        public const string ActivitySecondRowContentKey = "activity-second-row-content";
        public const string ActivityThirdRowContentKey = "activity-third-row-content";
        public const string CustomProfileIdKey = "custom-profile-id";
        public const string IncludeManagerInRepsListKey = "include-manager-in-reps-list";
        public const string UserTypesForRepsListKey = "user-types-for-reps-list";
        public const string FilterActivityTypesKey = "filter-activity-types";
        public const string ActivityTypesSortingKey = "activity-types-list-sort";
        public const string AllowCreateCallActivityKey = "allow-create-call-activity";
        public const string CallActivityTypesForPersonsKey = "call-activity-types-for-persons";
        public const string CallActivityTypesForInstitutionsKey = "call-activity-types-for-institutions";
        public const string VirtualCallInvitationSubjectTemplateKey = "virtual-call-invitation-subject-template";
        public const string VirtualCallInvitationBodyTemplateKey = "virtual-call-invitation-body-template";
        public const string NotifEventsForQuestionaireKeysKey = "notif-events-for-questionaire-keys";

        /// <summary>
        /// Fixed name of the settings set this view belongs to. As an override, it replaces the
        /// base class value for every instance.
        /// </summary>
        public override string SettingsKey
        {
            get
            {
                return "MOBILE_PLANNER_SETTINGS";
            }
        }

        /// <summary>
        /// Unlike the other keys, this is a private readonly instance field, so only
        /// ReadSubordinatesFromDataOwners exposes it.
        /// </summary>
        private readonly String ReadSubordinatesFromDataOwnersKey = "read-subordinates-from-dataowners";

        /// <summary>
        /// Only Data is copied from ms, and a null ms throws NullReferenceException. There is no
        /// parameterless constructor, so every instance is built from an existing setting.
        /// </summary>
        public PlannerModuleSetting(ModuleSetting ms)
        {
            Data = ms.Data;
        }

        public bool ShowDaySummary
        {
            get
            {
                return GetBoolValue(ShowDaySummaryKey);
            }
        }

        public bool CloseDaysInPlanner
        {
            get
            {
                return GetBoolValue(CloseDaysInPlannerKey);
            }
        }

        public bool ShowActivityMap
        {
            get
            {
                return GetBoolValue(ShowActivityMapKey);
            }
        }

        public bool ValidateActivityInWeekend
        {
            get
            {
                return GetBoolValue(ValidateActivityInWeekendKey);
            }
        }

        /// <summary>
        /// Returned as raw text with no parsing. Its meaning is left to the code that displays
        /// activity rows.
        /// </summary>
        public String ActivitySecondRowContent
        {
            get
            {
                return GetValue(ActivitySecondRowContentKey);
            }
        }

        public String ActivityThirdRowContent
        {
            get
            {
                return GetValue(ActivityThirdRowContentKey);
            }
        }

        /// <summary>
        /// The property type is a non-nullable Guid, so an absent entry cannot show up as null
        /// here. Whatever GetGuidValue returns for it is passed on as is.
        /// </summary>
        public Guid CustomProfileId
        {
            get
            {
                return GetGuidValue(CustomProfileIdKey);
            }
        }

        public bool IncludeManagerInRepsList
        {
            get
            {
                return GetBoolValue(IncludeManagerInRepsListKey);
            }
        }

        /// <summary>
        /// Multi-value entry read through GetKeyListValue. The two call-activity type lists below
        /// use the same helper.
        /// </summary>
        public IEnumerable<string> UserTypesForRepsList
        {
            get
            {
                return GetKeyListValue(UserTypesForRepsListKey);
            }
        }

        public bool FilterActivityTypes
        {
            get
            {
                return GetBoolValue(FilterActivityTypesKey);
            }
        }

        public String ActivityTypesSorting
        {
            get
            {
                return GetValue(ActivityTypesSortingKey);
            }
        }

        public bool AllowCreateCallActivity
        {
            get
            {
                return GetBoolValue(AllowCreateCallActivityKey);
            }
        }

        public IEnumerable<string> CallActivityTypesForPersons
        {
            get
            {
                return GetKeyListValue(CallActivityTypesForPersonsKey);
            }
        }

        public IEnumerable<string> CallActivityTypesForInstitutions
        {
            get
            {
                return GetKeyListValue(CallActivityTypesForInstitutionsKey);
            }
        }

        public String VirtualCallInvitationSubjectTemplate
        {
            get
            {
                return GetValue(VirtualCallInvitationSubjectTemplateKey);
            }
        }

        public String VirtualCallInvitationBodyTemplate
        {
            get
            {
                return GetValue(VirtualCallInvitationBodyTemplateKey);
            }
        }

        /// <summary>
        /// Reads its key from the private field rather than from a public constant, but otherwise
        /// works like the other boolean flags.
        /// </summary>
        public bool ReadSubordinatesFromDataOwners
        {
            get
            {
                return GetBoolValue(ReadSubordinatesFromDataOwnersKey);
            }
        }
    }
}
