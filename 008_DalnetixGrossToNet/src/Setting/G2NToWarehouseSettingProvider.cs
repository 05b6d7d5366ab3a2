/*
 * Builds the warehouse settings DTO from a ModuleSetting. It carries only the product mapping read
 * through G2NToWarehouseModuleSetting.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Setting
{
    public class G2NToWarehouseSettingProvider : BaseSettingsProvider<G2NToWarehouseModuleSettingDto>
    {
        public override G2NToWarehouseModuleSettingDto ParseSettings(ModuleSetting ms)
        {
            // A null setting gives an empty DTO, with the mapping left at its default.
            if (ms == null)
            {
                return new G2NToWarehouseModuleSettingDto();
            }
            var moduleSetting = new G2NToWarehouseModuleSetting(ms);
            return new G2NToWarehouseModuleSettingDto
            {
                WarehouseProductToG2NProduct = moduleSetting.WarehouseProductToG2NProduct
            };
        }
    }
}
