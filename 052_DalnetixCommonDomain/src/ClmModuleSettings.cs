namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Typed view over the stored settings for the mobile presentation module.
    /// </summary>
    public class ClmModuleSettings : ModuleSetting
    {
        /// <summary>
        /// Audit the execution
        /// </summary>
        public const string AuditExecutionKey = "audit-execution";
        /// <summary>
        /// Email template for responding to CLM sharing requests
        /// </summary>
        public const string SharingEmailTemplateKey = "sharing-email-template";
        /// <summary>
        /// Block downloads of unstamped CLM
        /// </summary>
        public const string MlrBlockUnstampedDownloadKey = "mlr-block-unstamped-download";

        /// <summary>
        /// Must match the stored settings key, or the settings are not found.
        /// </summary>
        public override string SettingsKey => "MOBILE_CLM_SETTINGS";

        /// <summary>
        /// Takes only Data from the given settings; ms must not be null.
        /// </summary>
        public ClmModuleSettings(ModuleSetting ms)
        {
            Data = ms.Data;
        }

        /// <summary>
        /// Uses GetBoolValue with no explicit default, unlike MlrBlockUnstampedDownload.
        /// </summary>
        public bool AuditExecution => GetBoolValue(AuditExecutionKey); 
        public string SharingEmailTamplate => GetValue(SharingEmailTemplateKey);

        /// <summary>
        /// Passes true as the default, so unstamped downloads are blocked unless this is set to
        /// false.
        /// </summary>
        public bool MlrBlockUnstampedDownload => GetBoolValue(MlrBlockUnstampedDownloadKey, true);
    }
}
