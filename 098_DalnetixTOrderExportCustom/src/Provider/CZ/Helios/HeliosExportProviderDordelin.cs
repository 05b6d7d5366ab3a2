/*
 * Exports transfer orders to Helios and splits each order into one document per series. Items are
 * grouped by the product's Idno3, or by the order's default series when Idno3 is empty. Each group
 * gets its own header and a numbered order number. An order counts as Exported only when every
 * header and item call succeeds. A failed login fails every order, and an exception stops the run
 * after the current order is marked Failed.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.OrgStructure.Service.Contract.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.Helios;


public class HeliosExportProviderDordelin : HeliosExportProvider
{
    public HeliosExportProviderDordelin(ISecurityService securityService,
        EServer.Utils.EServerUtils eSU,
        ISettingsProvider<Service.Contract.Dto.HeliosModuleSettingDto> heliosSettingsProvider,
        Common.Service.Contract.IMaintainDynamicValuesService maintainDynamicValuesService,
        GenericOrderHandler orderHandler,
        IManageOrderService manageOrderService,
        IMaintainDistributorService maintainDistributorService)
        : base(securityService, eSU, heliosSettingsProvider, maintainDynamicValuesService, orderHandler, manageOrderService, maintainDistributorService)
    {
    }

    protected override async Task<List<OrderResult>> ExportInternal(List<TransferOrderDto> orders)
    {
        List<OrderResult> retList = new List<OrderResult>();

        // Without a login, no order is attempted and each is returned as Failed.
        var isOK = await _eSu.Login();

        if (!isOK)
        {
            return orders.Select(x => new OrderResult(x, OrderResultStatus.Failed)).ToList();
        }

        TransferOrderDto currentOrder = null;

        try
        {
            foreach (var order in orders)
            {
                currentOrder = order;
                // Orders whose FSM type has no entry in the module settings are failed without any
                // call to Helios.
                if (!_heliosSettingsProvider.Settings.FsmTypeSettingDictionary.ContainsKey(order.FSMType.Key))
                {
                    Log.Error("FsmType {fsmType} is not in the MS dictionary - has to be set up", order.FSMType.Key);
                    retList.Add(new OrderResult(order, OrderResultStatus.Failed));
                    continue;
                }

                var radaDokladu = UrciRaduDokladu(order, false, new());

                // Items with zero or negative amounts are left out; the rest are keyed by series,
                // using the default series from UrciRaduDokladu for products with an empty Idno3.
                var orderedRows = order.Items.Where(x => x.Amount > 0)
                                     .GroupBy(x => string.IsNullOrEmpty(x.Product.Idno3) ? radaDokladu : x.Product.Idno3)
                                     .ToDictionary(g => g.Key, g => g.Select(x => x));

                int radaCounter = 0;
                isOK = true;
                var itemsOK = true;
                foreach (var row in orderedRows)
                {
                    radaCounter++;
                    radaDokladu = row.Key.ToString();
                    // Example: a 20-character order number is cut to 18 characters before the
                    // group counter is appended, giving a suffix of 1 for the first group. A
                    // 10-character number is kept whole and gets the same suffix.
                    var orderNum = order.OrderNumber.Substring(0, order.OrderNumber.Length >= 18 ? 18 : order.OrderNumber.Length) + radaCounter;

                    // A header failure stops the remaining groups of this order, but groups
                    // already sent stay in Helios.
                    isOK &= ExportHeader(order, false, radaDokladu, orderNum);
                    if (!isOK)
                    {
                        break;
                    }

                    foreach (var item in row.Value)
                    {
                        // The non-short-circuit &= still calls ExportItem for every item after a
                        // failed one, so one failure doesn't stop the rest of the group.
                        itemsOK &= await ExportItem(item, order, false, new(), radaDokladu, 0, orderNum);
                    }
                }

                if (isOK && itemsOK)
                {
                    retList.Add(new OrderResult(order, OrderResultStatus.Exported));
                } else
                {
                    retList.Add(new OrderResult(order, OrderResultStatus.Failed));
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Unhandled export exception");
            // Sends the order number and the full exception text by email.
            this._eSu.SendEmailNotification("Upadlo odesílání objednávky do Heliosu:" + currentOrder?.OrderNumber, ex.ToString());
            retList.Add(new OrderResult(currentOrder, OrderResultStatus.Failed));
        }

        return retList;
    }
}
