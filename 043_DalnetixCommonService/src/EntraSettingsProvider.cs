/*
 * Turns one module setting into the Entra ID sign-in settings object, reading an on/off flag and
 * five text values.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Service
{
    /// <summary>
    /// Nastavení Entra ID autentizace (SSO).
    /// </summary>
    public class EntraSettingsProvider : BaseSettingsProvider<EntraSettingsDto>
    {
        /// <summary>
        /// Each property comes from a fixed key, which must match the key the module's value is
        /// stored under.
        /// </summary>
        public override EntraSettingsDto ParseSettings(ModuleSetting o)
        {
            // A new object is built on every call, so callers never share one returned instance.
            return new EntraSettingsDto()
            {
                Enabled = o.GetBoolValue("enabled", false),
                TenantId = o.GetValue("tenant-id"),
                Authority = o.GetValue("authority"),
                ApiClientId = o.GetValue("api-client-id"),
                ApiAudience = o.GetValue("api-audience"),
                GraphScopes = o.GetValue("graph-scopes")
            };
        }
    }
}
