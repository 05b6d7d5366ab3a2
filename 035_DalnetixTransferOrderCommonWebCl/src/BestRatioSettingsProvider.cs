/*
 * Exposes best-ratio settings taken from the order service: every read of Settings fetches the
 * module setting again and copies each FSM type's Id, CalculateBestRatio and
 * SaveCalculatedDiscount into a new FSMConfig list. Saving and clearing throw
 * NotSupportedException, so this provider only reads.
 */
namespace Dalnetix.TransferOrder.Common.WebClient
{
    using System;
    using System.Linq;
    using Dalnetix.ModuleSettings;
    using Dalnetix.TOrder.Service.Contract;

    public class BestRatioSettingsProvider : ISettingsProvider<BestRatioSettings>
    {
        /// <summary>
        /// Must be assigned before Settings is read, because the getter calls it without a check.
        /// </summary>
        public IManageOrderService OrderService { get; set; }

        public BestRatioSettings Settings
        {
            get
            {
                var settings = this.OrderService.GetModuleSetting();

                return new BestRatioSettings()
                {
                    FSMtypes = settings.FSMtypes.Select(x => new FSMConfig()
                        {
                            CalculateBestRatio = x.CalculateBestRatio,
                            Id = x.Id,
                            SaveCalculatedDiscount = x.SaveCalculatedDiscount
                        }).ToList(),
                };
            }
        }

        public void SaveSettings(BestRatioSettings settings)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }
    }
}
