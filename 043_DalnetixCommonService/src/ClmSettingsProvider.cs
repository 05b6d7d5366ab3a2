/*
 * Supplies the CLM module's settings as a DTO by wrapping a stored ModuleSetting in its business
 * settings object.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Dto.Helper;


namespace Dalnetix.Common.Service
{
    public class ClmSettingsProvider : BaseSettingsProvider<ClmModuleSettingDto>
    {
        /// <summary>
        /// The DTO is created from ClmModuleSettings built around the given setting.
        /// </summary>
        public override ClmModuleSettingDto ParseSettings(ModuleSetting o)
        {
            return new ClmModuleSettings(o).CreateDto();
        }
    }
}
