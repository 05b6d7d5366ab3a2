using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings
{
    /// <summary>
    /// Global application settings. The collection properties start as empty lists, but their
    /// setters accept null.
    /// </summary>
    public class GeneralSettings
    {
        public GeneralSettings()
        {
            // Default export template name, which the loaded configuration can override.
            DefaultActivityExportTemplate = "Návštěva instituce - příprava";
        }
        /// <summary>
        /// RequestTimeout defaults to 0 when it is not configured.
        /// </summary>
        public int RequestTimeout { get; set; }
        /// <summary>
        /// Pairs of an ID and a key for the default visit per person. The same ID can appear more
        /// than once, because a list does not enforce unique keys.
        /// </summary>
        private IList<KeyValuePair<Guid, string>> defaultPersonVisitKey = new List<KeyValuePair<Guid, string>>();

        public IList<KeyValuePair<Guid, string>> DefaultPersonVisitKey
        {
            get { return defaultPersonVisitKey; }
            set { defaultPersonVisitKey = value; }
        }

        private IList<KeyValuePair<Guid, string>> defaultInstitutionVisitKey = new List<KeyValuePair<Guid, string>>();

        public IList<KeyValuePair<Guid, string>> DefaultInstitutionVisitKey
        {
            get { return defaultInstitutionVisitKey; }
            set { defaultInstitutionVisitKey = value; }
        }

        private IList<KeyValuePair<Guid, string>> defaultActivityTypeKeyForOu = new List<KeyValuePair<Guid, string>>();

        public IList<KeyValuePair<Guid, string>> DefaultActivityTypeKeyForOu
        {
            get { return defaultActivityTypeKeyForOu; }
            set { defaultActivityTypeKeyForOu = value; }
        }

        public string DefaultActivityExportTemplate { get; set; }

        /// <summary>
        /// Seznam klicu aktivit, ktere jsou zobrazeny v routeplanneru
        /// </summary>
        public IList<string> RoadPlannerActivityKeys { get; set; }
        public bool ShowIco { get; set; }
        public bool ShowDic { get; set; }
        /// <summary>
        /// Password change and reset are allowed unless the configuration turns them off.
        /// </summary>
        public bool AllowPasswordChange { get; set; } = true;
        public bool AllowPasswordReset { get; set; } = true;
        public string AddressFormat { get; set; }
        public bool ShowBirthDate { get; set; }
        public bool ShowGender { get; set; }
        /// <summary>
        /// 720 minutes is 12 hours of token lifetime.
        /// </summary>
        public int TokenLifetimeMinutes { get; set; } = 720;
        public bool ShowZipCode { get; set; }

        /// <summary>
        /// If true, UseActivityStateLog is set as true for activities (Send Device Time and Location has to be set as false)
        /// </summary>
        public bool UseActivityStateLog { get; set; }

        /// <summary>
        /// Global variable to set logDeviceTime true/false
        /// </summary>
        public bool LogDeviceTime { get; set; }

        /// <summary>
        /// Global variable to set LogGPSCoordinates true/false
        /// </summary>
        public bool LogGPSCoordinates { get; set; }

        /// <summary>
        /// Global variable to set LogGPSCoordinatesAutosave true/false
        /// </summary>
        public bool LogGPSCoordinatesAutosave { get; set; }
        
        /// <summary>
        /// Links shown to users; each has a description and a URL.
        /// </summary>
        private IList<ExternalLink> externalLinks = new List<ExternalLink>();

        public IList<ExternalLink> ExternalLinks
        {
            get { return externalLinks; }
            set { externalLinks = value; }
        }

        /// <summary>
        /// Force disable editing of target groups without contract
        /// </summary>
        public bool ForceDisableTGEdit { get; set; }

        /// <summary>
        /// Profile item keys to skip; this may be null if not configured.
        /// </summary>
        public IList<string> IgnoreProfileItemKeys { get; set; }

        /// <summary>
        /// Key for opportunity PeriodType
        /// </summary>
        public string PeriodTypeKeyForOrders { get; set; }

        /// <summary>
        /// Global parameter show supported parts in client filter ribbon
        /// </summary>
        public bool ShowSupportSection { get; set; }
        /// <summary>
        /// Client interval (in ms) of location setting timer (GetCurrentCoordinatesAndUpdateView) in SendDataSession
        /// </summary>
        public int? LocationTimerInterval { get; set;}

        /// <summary>
        /// Defines minimal accuracy for GetLocation js function to accept location (null ) off
        /// </summary>
        public DalnetixLocationAccuracy? LocationMinAccuracy { get; set; }

        /// <summary>
        /// Enables self-update for the client.
        /// </summary>
        public bool AllowSelfUpdate { get; set; }

        /// <summary>
        /// Umožňuje filtrovat jen podle tagů, jinak slouží pro výběr tagů
        /// </summary>
        public bool FilterByTags { get; set; }

        /// <summary>
        /// Po prihlaseni nepovolit dalsi prihlaseni do systemu, dokud tento uzivatel neodhlasi
        /// </summary>
        public bool RestrictLoginToSingleDevice { get; set; }

        /// <summary>
        /// Nadrazene teritorialni jednotky v detailech pisma
        /// </summary>
        public bool ShowParentGeoUnit { get; set; }

        /// <summary>
        /// Prevent login with expired user validity date and insufficient rights
        /// </summary>
        public bool StrictExpiredLoginRejection { get; set; }
        
        /// <summary>
        /// Used in GetDynamicConfiguration to print InceptionId to DynamicConfiguration
        /// </summary>
        public bool InceptionId { get; set; }
        /// <summary>
        /// Maximum authorization lifetime from last authorized action in DRAMEREX after which the session is expired and must be reauthorized (in hours)
        /// </summary>
        public int SessionMaxLifetimeHours { get; set; } 
    }

    public class ExternalLink
    {
        public string Description { get; set; }
        public string Url { get; set; }
    }
}
