/*
 * Turns a stored module setting record into the cycle plan settings DTO by wrapping it in the
 * domain setting type, which builds the DTO.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.CyclePlan.Dto.Helper;

namespace Dalnetix.CyclePlan.Settings
{
    public class CpSettingsProvider : BaseSettingsProvider<CpModuleSettingDto>
    {
        public override CpModuleSettingDto ParseSettings(ModuleSetting ms)
        {
            return new CpModuleSetting(ms).CreateDto();
        }
    }
}
