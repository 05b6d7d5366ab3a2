/*
 * Turns the stored module setting under the fixed key SYTEVIA_SETTING into a typed settings
 * object, reading each option by its own key; the password-reset mail reads the result through the
 * Settings property.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using System.Globalization;

namespace Dalnetix.SYTEVIA.Service.Settings;

public class SyteviaSettingsProvider : BaseSettingsProvider<SyteviaModuleSettingDto>
{
    /// <summary>
    /// The empty setter ignores assignments, so the key cannot be changed.
    /// </summary>
    public override string SettingsKey { get => "SYTEVIA_SETTING"; set { } }

    public override SyteviaModuleSettingDto ParseSettings(Common.Domain.ModuleSetting ms)
    {
        // The role-priority pairs and the fee percentage are parsed strictly, so a malformed or
        // missing value throws. The fee uses the invariant culture, where a dot is the decimal
        // separator.
        return new SyteviaModuleSettingDto
        {
            SendEmailToClient = ms.GetBoolValue("send-email-to-client"),
            SendTo = ms.GetKeyListValue("send-to").ToList(),
            Bcc = ms.GetKeyListValue("bcc").ToList(),
            EmailTemplateStartsWith = ms.GetValue("email-template-starts-with"),
            EmailFrom = ms.GetValue("email-from"),
            EmailReplyTo = ms.GetValue("email-replyto"),
            SYTEVIA_CALC_fiels_copied_from_parent = ms.GetKeyValuePairValue("SYTEVIA_CALC_fields-copied-from-parent").ToList(),
            SyteviaWebRolePriority = ms.GetKeyValuePairValue("sytevia-web-role-priority").Select(kvp => new KeyValuePair<Guid, int>(Guid.Parse(kvp.Key), int.Parse(kvp.Value))).ToList(),
            LicenceFeePercentage = decimal.Parse(ms.GetValue("licence-fee-percentage")!, CultureInfo.InvariantCulture),
        };
    }
}
