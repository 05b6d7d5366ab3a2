/*
 * Exposes the DETAILSCARDS_SETTINGS group as typed properties. Per their descriptions, these
 * switch tabs, counters and toolbar buttons on person, institution and user detail cards. Every
 * property delegates to a ModuleSettingVO helper with one private key string. Booleans go through
 * GetBoolValue and SetValue, lists through GetKeyListValue or GetIdListValue, and profile ids
 * through GetValue followed by Guid parsing. The class holds no state of its own beyond these
 * constants, so each read asks the base class again and each write goes straight to it. A few
 * properties clamp or convert the raw value on read, and several have no setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class DetailsCardsModuleSetting : ModuleSettingVO
    {
        /// <summary>
        /// These key strings are passed unchanged to the base class helpers, and each property
        /// reads and writes under exactly one of them. Editing a string's text therefore makes the
        /// property look up a different entry from the one already stored.
        /// </summary>
        private const string ShowCooperativeDoctorKey = "show-cooperative-doctor";
        private const string ShowCooperativeInstitutionKey = "show-cooperative-institution";
        private const string ShowCatchmentPharmaciesKey = "show-catchment-pharmacies";
        private const string ShowPersonsActivitiesKey = "show-persons-activities";
        private const string ShowMessagesTabKey = "show-Messages-tab";
        private const string ShowMessagesTabInPersonDetailKey = "show-Messages-tab-in-Person-detail";
        private const string HideIcoOnInstitutionDetailKey = "hide-ico-on-inestitution-detail";
        private const string DisplayPercentageInCatchmentPharmacyKey = "display-percentage-in-catchment-pharmacy";
        private const string CatchmentPharmacyMultiplicityKey = "catchment-pharmacy-multiplicity";
        private const string ShowTrialsOnPersonCardKey = "show-trials-on-person-card";
        private const string ShowRecommendedPersonKey = "show-recommended-person-on-person-card";
        private const string ShowRecommendatorOnRecommendedPersonTabKey = "show-recommendator-on-recommended-person-tab";
        private const string ShowSwiftCalculationKey = "show-swift-calculation";
        private const string ShowProfilesOnPersonDetailCardKey = "show-profiles-on-person-card";
        private const string ShowProfilesOnInstDetailCardKey = "show-profiles-on-institution-card";
        private const string ShowAttachmentsInPersonDetailKey = "show-attachments-in-person-detail";
        private const string ShowAttachmentsInInstitutionDetailKey = "show-attachments-in-institution-detail";
        private const string ShowAttachmentsInUserDetailKey = "show-attachments-in-user-detail";
        private const string InstitutionDetailHiddenToolbarButtonsKey = "institution-detail-hidden-toolbar-button-keys";
        private const string PersonDetailHiddenToolbarButtonsKey = "person-detail-hidden-toolbar-button-keys";
        private const string ShowNewEntityCountersKey = "show-new-entity-counters";
        private const string VisibleTOrderStatesKey = "hidden-to-states";
        private const string ShowRatingsInCardGridKey = "show-ratings-in-card-grid";
        private const string PoliticalyExposedProfileIdKey = "politicaly-exposed-profile-id";

        private const string MailingAddress_Street_ProfileIdKey = "mailing-address-street-profile-id";
        private const string MailingAddress_City_ProfileIdKey = "mailing-address-city-profile-id";
        private const string MailingAddress_ZIP_ProfileIdKey = "mailing-address-zip-profile-id";
        private const string MailingAddress_Country_ProfileIdKey = "mailing-address-country-profile-id";
        private const string ShowDepartmentTabKey = "show-Department-tab";

        /// <summary>
        /// Names the settings group this class reads from. Each ModuleSettingVO subclass shown
        /// returns its own distinct string here.
        /// </summary>
        public override string SettingsKey
        {
            get { return "DETAILSCARDS_SETTINGS"; }
        }

        /// <summary>
        /// Per its Description this flag covers the institution card. ShowMessagesTabInPersonDetail
        /// below uses a separate key, so the two flags can be set independently.
        /// </summary>
        [DisplayName("Show Message Tab")]
        [Description("Determines if Messages tab is visible for institution card.")]
        public bool ShowMessagesTab
        {
            get => GetBoolValue(ShowMessagesTabKey);
            set => SetValue(ShowMessagesTabKey, value);
        }

        public bool ShowMessagesTabInPersonDetail
        {
            get => GetBoolValue(ShowMessagesTabInPersonDetailKey);
            set => SetValue(ShowMessagesTabInPersonDetailKey, value);
        }

        [DisplayName("Show Cooperative Doctor")]
        [Description("Indicates if Tab CooperativeDoctor should be visible in Pers detail")]
        public bool ShowCooperativeDoctor
        {
            get { return GetBoolValue(ShowCooperativeDoctorKey); }
            set { SetValue(ShowCooperativeDoctorKey, value); }
        }

        [DisplayName("Show Cooperative Institution")]
        [Description("Indicates if Tab CooperativeInstitution should be visible in Institution detail")]
        public bool ShowCooperativeInstitution
        {
            get { return GetBoolValue(ShowCooperativeInstitutionKey); }
            set { SetValue(ShowCooperativeInstitutionKey, value); }
        }

        [DisplayName("Show Catchment Pharmacies")]
        [Description("Indicates if Tab CatchmentPharmacies should be visible in Pers/Inst detail")]
        public bool ShowCatchmentPharmacies
        {
            get { return GetBoolValue(ShowCatchmentPharmaciesKey); }
            set { SetValue(ShowCatchmentPharmaciesKey, value); }
        }

        [DisplayName("Show Persons Activities")]
        [Description("Allows PersonsAtcivities tab on institution detail form")]
        public bool ShowPersonsActivities
        {
            get { return GetBoolValue(ShowPersonsActivitiesKey); }
            set { SetValue(ShowPersonsActivitiesKey, value); }
        }

        /// <summary>
        /// Unlike the Show flags, true here means hiding. The value is stored and read as given,
        /// with no inversion.
        /// </summary>
        public bool HideIcoOnInstitutionDetail
        {
            get { return GetBoolValue(HideIcoOnInstitutionDetailKey); }
            set { SetValue(HideIcoOnInstitutionDetailKey, value); }
        }

        public bool DisplayPercentageInCatchmentPharmacy
        {
            get { return GetBoolValue(DisplayPercentageInCatchmentPharmacyKey); }
            set { SetValue(DisplayPercentageInCatchmentPharmacyKey, value); }
        }

        /// <summary>
        /// Reads a stored integer with a floor of 1, so callers can use the result as a multiplier
        /// or divisor without a zero check. For example, stored 4 reads 4, while stored 0 or -2
        /// reads 1.
        /// </summary>
        public int CatchmentPharmacyMultiplicity
        {
            get
            {
                int mult = GetIntValue(CatchmentPharmacyMultiplicityKey);
                return mult <= 0 ? 1 : mult;
            }
            // The setter writes the value as given. Assigning 0 stores 0, but the getter still
            // returns 1 afterwards.
            set { SetValue(CatchmentPharmacyMultiplicityKey, value); }
        }

        public bool ShowTrialsOnPersonCard
        {
            get { return GetBoolValue(ShowTrialsOnPersonCardKey); }
            set { SetValue(ShowTrialsOnPersonCardKey, value); }
        }

        [DisplayName("Show Recommended Person")]
        [Description("Indicates if Tab Recommended Person should be visible in Pers detail")]
        public bool ShowRecommendedPerson
        {
            get { return GetBoolValue(ShowRecommendedPersonKey); }
            set { SetValue(ShowRecommendedPersonKey, value); }
        }

        /// <summary>
        /// Person, institution and user detail each have their own attachments key, so switching
        /// one on leaves the other two unchanged.
        /// </summary>
        [DisplayName("Show Attachments In Person Detail")]
        [Description("Indicates if Tab Attachment should be visible in Pers detail")]
        public bool ShowAttachmentsInPersonDetail
        {
            get { return GetBoolValue(ShowAttachmentsInPersonDetailKey); }
            set { SetValue(ShowAttachmentsInPersonDetailKey, value); }
        }

        [DisplayName("Show Attachments In Institution Detail")]
        [Description("Indicates if Tab Attachment should be visible in Inst detail")]
        public bool ShowAttachmentsInInstitutionDetail
        {
            get { return GetBoolValue(ShowAttachmentsInInstitutionDetailKey); }
            set { SetValue(ShowAttachmentsInInstitutionDetailKey, value); }
        }
        
        [DisplayName("Show Attachments In User Detail")]
        [Description("Indicates if Tab Attachment should be visible in User detail")]
        public bool ShowAttachmentsInUserDetail
        {
            get { return GetBoolValue(ShowAttachmentsInUserDetailKey); }
            set { SetValue(ShowAttachmentsInUserDetailKey, value); }
        }

        [DisplayName("Show Recommenders in Recommended Person tab")]
        [Description("Indicates if Tab Recommended Person displays also Recommendator people")]
        public bool ShowRecommendatorOnRecommendedPersonTab
        {
            get { return GetBoolValue(ShowRecommendatorOnRecommendedPersonTabKey); }
            set { SetValue(ShowRecommendatorOnRecommendedPersonTabKey, value); }
        }
        public bool ShowSwiftCalculation
        {
            get { return GetBoolValue(ShowSwiftCalculationKey); }
            set { SetValue(ShowSwiftCalculationKey, value); }
        }

        public bool ShowProfilesOnPersonDetailCard
        {
            get { return GetBoolValue(ShowProfilesOnPersonDetailCardKey); }
            set { SetValue(ShowProfilesOnPersonDetailCardKey, value); }
        }

        public bool ShowProfilesOnInstitutuionDetailCard
        {
            get { return GetBoolValue(ShowProfilesOnInstDetailCardKey); }
            set { SetValue(ShowProfilesOnInstDetailCardKey, value); }
        }

        /// <summary>
        /// Each read builds a new List with ToList, so adding to or removing from the returned list
        /// does not change the setting. To store a change, assign the edited list back through the
        /// setter.
        /// </summary>
        public List<string> InstitutionDetailHiddenToolbarButtons
        {
            get { return GetKeyListValue(InstitutionDetailHiddenToolbarButtonsKey).ToList(); }
            set { SetListValue(InstitutionDetailHiddenToolbarButtonsKey, value); }
        }

        /// <summary>
        /// Has the same copy-on-read behaviour as the institution list above, under its own key.
        /// </summary>
        public List<string> PersonDetailHiddenToolbarButtons
        {
            get { return GetKeyListValue(PersonDetailHiddenToolbarButtonsKey).ToList(); }
            set { SetListValue(PersonDetailHiddenToolbarButtonsKey, value); }
        }

        public bool ShowNewEntityCounters
        {
            get { return GetBoolValue(ShowNewEntityCountersKey); }
            set { SetValue(ShowNewEntityCountersKey, value); }
        }

        /// <summary>
        /// This property has no setter, so its contents can only come from stored data. Like the
        /// other lists, each read returns a fresh copy.
        /// </summary>
        public List<Guid> VisibleTOrderStates
        {
            get { return GetIdListValue(VisibleTOrderStatesKey).ToList(); }
        }

        public bool ShowRatingsInCardGrid
        {
            get { return GetBoolValue(ShowRatingsInCardGridKey); }
            set { SetValue(ShowRatingsInCardGridKey, value); }
        }

        /// <summary>
        /// Null or empty text reads as null rather than Guid.Empty. Any other text goes to the Guid
        /// constructor, which throws FormatException when the text is not in a GUID format, so a
        /// malformed stored value surfaces as an exception on read.
        /// </summary>
        public Guid? PoliticalyExposedProfileId
        {
            get
            {
                string id = GetValue(PoliticalyExposedProfileIdKey);
                return !string.IsNullOrEmpty(id) ? new Guid(id) : default(Guid?);
            }
        }

        /// <summary>
        /// The four mailing address ids follow the same null-or-parse rule as
        /// PoliticalyExposedProfileId, each under its own key. None of them has a setter.
        /// </summary>
        public Guid? MailingAddress_Street_ProfileId
        {
            get
            {
                string id = GetValue(MailingAddress_Street_ProfileIdKey);
                return !string.IsNullOrEmpty(id) ? new Guid(id) : default(Guid?);
            }
        }
        public Guid? MailingAddress_City_ProfileId
        {
            get
            {
                string id = GetValue(MailingAddress_City_ProfileIdKey);
                return !string.IsNullOrEmpty(id) ? new Guid(id) : default(Guid?);
            }
        }
        public Guid? MailingAddress_ZIP_ProfileId
        {
            get
            {
                string id = GetValue(MailingAddress_ZIP_ProfileIdKey);
                return !string.IsNullOrEmpty(id) ? new Guid(id) : default(Guid?);
            }
        }
        public Guid? MailingAddress_Country_ProfileId
        {
            get
            {
                string id = GetValue(MailingAddress_Country_ProfileIdKey);
                return !string.IsNullOrEmpty(id) ? new Guid(id) : default(Guid?);
            }
        }

        /// <summary>
        /// As with every boolean here, the result is whatever GetBoolValue returns for the key;
        /// this class adds no default of its own.
        /// </summary>
        public bool ShowDepartmentTab
        {
            get { return GetBoolValue(ShowDepartmentTabKey); }
            set { SetValue(ShowDepartmentTabKey, value); }
        }
    }
}
