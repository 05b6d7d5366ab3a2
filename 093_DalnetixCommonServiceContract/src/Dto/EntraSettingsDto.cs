/*
 * Mutable serializable holder for one boolean flag and five strings, with no validation or
 * defaults.
 */
namespace Dalnetix.Common.Service.Contract.Dto
{
    [System.Serializable]
    public class EntraSettingsDto
    {
        public bool Enabled { get; set; }
        public string TenantId { get; set; }
        public string Authority { get; set; }
        public string ApiClientId { get; set; }
        public string ApiAudience { get; set; }
        /// <summary>
        /// Kept as one plain string; nothing here splits it into separate values.
        /// </summary>
        public string GraphScopes { get; set; }
    }
}
