/*
 * Recalculates ratios for each item of a transfer order whose template FSM type appears in the
 * configured FSM types, then runs the inherited special and after-calculation steps in that order.
 * Orders with no institution or no distributor come back untouched. An order that has an id but no
 * number gets a number derived from the id first.
 */
using Serilog;
using System;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public class BestRatioWithNoLegCalculator : BestRatioCalculator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<BestRatioWithNoLegCalculator>();
        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            try
            {
                if (order.Institution == null || !order.DistributorId.HasValue)
                {
                    return order;
                }

                Log.Verbose("---- BestRatioWithNoLegCalculator: Going to calculate discounts for TO {0}, Institution {1}, Date {2}, Distributor {3} ", order.Id, order.Institution.Name, order.Date, order.DistributorName);

                if (String.IsNullOrEmpty(order.OrderNumber) && order.Id != Guid.Empty)
                {
                    // The id's hash code becomes a string that is zero-padded to 12 characters, so
                    // hash 12345 gives "000000012345".
                    order.OrderNumber = order.Id.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(12, '0').Substring(0, 12);
                }

                // The first configured FSM type whose Id matches the template's decides the
                // CalculateBestRatio flag passed for every item.
                if (SettingsProvider.Settings.FSMtypes != null && SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template?.FSMType.Id))
                {
                    var fsmConfig = SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id);
                    foreach (var item in order.Items)
                    {
                        CalculateRatio(item, order, fsmConfig.CalculateBestRatio);
                    }
                }

                SpecialCalculation(order, null);
                AfterCalculate(order);
            }
            catch (Exception exc)
            {
                // Logged at verbose level and rethrown with its original stack.
                Log.Verbose(exc, exc.Message);
                throw;
            }

            return order;
        }


    }
}
