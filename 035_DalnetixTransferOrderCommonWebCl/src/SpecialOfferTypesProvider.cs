/*
 * Builds SpecialOfferTypes from the order service's module setting. Every read of Settings calls
 * GetModuleSetting again and copies its three offer-type collections.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class SpecialOfferTypesProvider : ISettingsProvider<SpecialOfferTypes>
    {
        public IManageOrderService OrderService { get; set; }

        public SpecialOfferTypes Settings
        {
            get
            {
                var tOModuleSettingDto = this.OrderService.GetModuleSetting();

                // The spread expressions create new collections, so adding or removing items on
                // the result leaves the DTO's collections untouched.
                return new SpecialOfferTypes
                {
                    SpecialOffers = [.. tOModuleSettingDto.SpecialOfferTypes],
                    Informations = [.. tOModuleSettingDto.InfoSpecialOfferTypes],
                    Warnings = [.. tOModuleSettingDto.WarningSpecialOfferTypes]
                };
            }
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public void SaveSettings(SpecialOfferTypes settings)
        {
            throw new NotImplementedException();
        }
    }
}
