/*
 * Builds the update-request module settings DTO from a stored module setting by wrapping it in
 * UrModuleSetting and converting it with UpdateRequestExt.CreateDto, for the base settings
 * provider.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.UpdateRequest.Dao.Contract;
using Dalnetix.UpdateRequest.Dao.Contract.Domain;
using Dalnetix.UpdateRequest.Service.Contract;
using Dalnetix.UpdateRequest.Service.Contract.Dto;
using Dalnetix.UpdateRequest.Service.Dto.Helper;

namespace Dalnetix.UpdateRequest.Service.Settings
{
    public class UrSettingsProvider : BaseSettingsProvider<UrModuleSettingDto>
    {
        public override UrModuleSettingDto ParseSettings(ModuleSetting ms)
        {
            return UpdateRequestExt.CreateDto(new UrModuleSetting(ms));
        }
    }
}
