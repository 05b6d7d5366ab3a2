/*
 * Turns a stored module setting into the warehouse settings DTO by wrapping it in the domain
 * setting type and mapping that to a DTO.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Dto.Helper;

namespace Dalnetix.Warehouse.Service.Settings
{
    public class WarehouseSettingsProvider : BaseSettingsProvider<WHModuleSettingDto>
    {
        public override WHModuleSettingDto ParseSettings(ModuleSetting ms)
        {
            return WhSettingExt.CreateDto(new Dao.Contract.Domain.WhModuleSetting(ms));
        }
    }
}
