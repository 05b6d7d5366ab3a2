/*
 * Builds BestRatioSettings from the order service's module setting, calling the service on every
 * read. It returns a TorrolixCZSettings that keeps, for each FSM type, only its Id and
 * CalculateBestRatio flag.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class TorrolixCZSettingsProvider : ISettingsProvider<BestRatioSettings>
    {
        public IManageOrderService OrderService { get; set; }

        public BestRatioSettings Settings
        {
            get
            {
                var setting = this.OrderService.GetModuleSetting();

                // The concrete TorrolixCZSettings is returned through the base type, so callers
                // need a cast to reach FSMtypes. A null FSMtypes makes Select throw.
                return new TorrolixCZSettings
                {
                    FSMtypes = setting.FSMtypes.Select(x => new FSMConfig
                    {
                        CalculateBestRatio = x.CalculateBestRatio,
                        Id = x.Id
                    }).ToList()
                };
            }
        }

        public void SaveSettings(BestRatioSettings settings)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }
    }
}
