namespace dalnetix.Client.Win.SharedStrings.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {

        public static string MainSearch_ProfileNote {
            get {
                return ResourceManager.GetString("MainSearch_ProfileNote", resourceCulture);
            }
        }

        public static string MainSearch_Columns {
            get {
                return ResourceManager.GetString("MainSearch_Columns", resourceCulture);
            }
        }

        public static string MainSearch_Owners {
            get {
                return ResourceManager.GetString("MainSearch_Owners", resourceCulture);
            }
        }

        public static string MainSearch_SearchTargetGroup {
            get {
                return ResourceManager.GetString("MainSearch_SearchTargetGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numbers.
        /// </summary>
        public static string Issues_Numbers {
            get {
                return ResourceManager.GetString("Issues_Numbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0 records.
        /// </summary>
        public static string G2N_NoRecords {
            get {
                return ResourceManager.GetString("G2N_NoRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0 - {0} of {1} records.
        /// </summary>
        public static string G2N_Records {
            get {
                return ResourceManager.GetString("G2N_Records", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currently recalculating, please wait!.
        /// </summary>
        public static string G2N_Recalculating {
            get {
                return ResourceManager.GetString("G2N_Recalculating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Size {0}.
        /// </summary>
        public static string G2N_PageSize {
            get {
                return ResourceManager.GetString("G2N_PageSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing….
        /// </summary>
        public static string Update_Preparing {
            get {
                return ResourceManager.GetString("Update_Preparing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart now.
        /// </summary>
        public static string Update_Restart {
            get {
                return ResourceManager.GetString("Update_Restart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading {0} and preparing the install…
        ///
        ///You&apos;ll be asked to restart dalnetix once it&apos;s ready..
        /// </summary>
        public static string Update_DownloadingToolTip {
            get {
                return ResourceManager.GetString("Update_DownloadingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is almost ready to install (still resolving its database changes in the background)…
        ///
        ///You&apos;ll be asked to restart dalnetix once it&apos;s ready..
        /// </summary>
        public static string Update_StagingToolTip {
            get {
                return ResourceManager.GetString("Update_StagingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart dalnetix to install {0}.
        ///
        ///You&apos;ll be asked what to do with unsaved changes and the authorization profile..
        /// </summary>
        public static string Update_ReadyToolTip {
            get {
                return ResourceManager.GetString("Update_ReadyToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (preview).
        /// </summary>
        public static string Update_PreRelease {
            get {
                return ResourceManager.GetString("Update_PreRelease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PREVIEW.
        /// </summary>
        public static string Update_PreviewBadge {
            get {
                return ResourceManager.GetString("Update_PreviewBadge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is a preview build — it was installed from the Pre-release channel. Stable dalnetix builds won&apos;t offer an upgrade from a preview build..
        /// </summary>
        public static string Update_PreviewBadgeToolTip {
            get {
                return ResourceManager.GetString("Update_PreviewBadgeToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You&apos;re up to date.
        /// </summary>
        public static string Update_UpToDate {
            get {
                return ResourceManager.GetString("Update_UpToDate", resourceCulture);
            }
        }
        
        public static string Update_SqlPreparing {
            get {
                return ResourceManager.GetString("Update_SqlPreparing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL scripts ready.
        /// </summary>
        public static string Update_SqlReady {
            get {
                return ResourceManager.GetString("Update_SqlReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading the SQL scripts for {0} so they&apos;re ready once it&apos;s installed…
        ///
        ///You&apos;ll be asked to restart dalnetix once {0} is ready to install..
        /// </summary>
        public static string Update_SqlDownloadingToolTip {
            get {
                return ResourceManager.GetString("Update_SqlDownloadingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The SQL scripts for {0} are ready. After you restart dalnetix to install the update, you can copy them from FilePreparer → Runs → Current → SQL Scripts..
        /// </summary>
        public static string Update_SqlReadyToolTip {
            get {
                return ResourceManager.GetString("Update_SqlReadyToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not now.
        /// </summary>
        public static string Update_NotNow {
            get {
                return ResourceManager.GetString("Update_NotNow", resourceCulture);
            }
        }
    }
}
