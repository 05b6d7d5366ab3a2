/*
 * Decides whether a transfer order may be sent now. It returns false once the order's shipping
 * date (or its date when that is missing) plus MaxRetryDays has passed, and true for orders
 * assigned to a distributor other than the fixed Helios id. For all other orders it looks up the
 * Helios settings for the order's FSM type, finds the distributor keyed "HELIOS_" plus that
 * setting's Sklad, and checks current stock for every item. A missing setting, missing stock or a
 * shortfall returns null rather than false.
 */
using System;
using System.Linq;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class HeliosRetry : AutoRetry
    {
        private readonly Guid _heliosDistrId = new("191781E6-9B6C-46B3-AB7D-2032FB959824");
        public IMaintainDistributorService DistributorService { get; set; }
        public ISettingsProvider<HeliosModuleSettingDto> HeliosSettingsProvider { get; set; }

        protected override bool? AllowedToSend(TransferOrderDto order)
        {
            // Example: MaxRetryDays 3 and shipping date the 1st gives the 4th, so from the 5th the
            // order returns false. A value of 0 disables this cutoff.
            if (MaxRetryDays > 0 && (order.ShippingDate ?? order.Date).AddDays(MaxRetryDays) < DateTime.Today)
            {
                return false;
            }

            // An order with no DistributorId is not let through here; it goes on to the Helios
            // stock check.
            if (order.DistributorId != null && order.DistributorId != _heliosDistrId)
            {
                return true;
            }

            // FirstOrDefault on the settings pairs yields a default pair when the type is missing,
            // so a null Value means no setting.
            var limit = HeliosSettingsProvider.Settings.FsmTypeSettingDictionary.FirstOrDefault(sett => sett.Key == order.FSMType.Key);
            if (limit.Value == null)
            {
                Log.Information("Nemam nastaveni pro typ FSM {FsmType}", order.FSMType.Key);
                return null;
            }
            var distributor = Distributors.ET.Data.FirstOrDefault(dis => dis.Key == "HELIOS_" + limit.Value.Sklad);
            // Stock is fetched once for the order's institution and template, then reused for
            // every item.
            var stock = DistributorService.GetStock(_heliosDistrId, order.Institution.Id, null, DateTime.Now, false, order.TemplateId).ToList();
            if (!stock.Any())
            {
                Log.Information("Nemam aktualni skladove zasoby, smula");
                return null;
            }

            var allowSend = true;
            foreach (var item in order.Items)
            {
                // Only stock rows of the Sklad-specific distributor count, not the Helios id used
                // for the query.
                var bal = stock.FirstOrDefault(x => x.DistributorId == distributor.Id && x.ProductId == item.Product.Id);
                if (bal == null)
                {
                    Log.Information("Nemam skladove zasoby pro produkt {ProductName} a distributora {Distributor}", item.Product.Name, distributor.Name);
                    allowSend = false;
                    break;
                }

                if (bal.Stock < item.Amount)
                {
                    Log.Information("Nemam dost kusu na sklade pro produkt {ProductName} a distributora {Distributor}: pozadovano {Pieces}, na sklade {Stock}",
                        item.Product.Name, distributor.Name, item.FreePieces + item.Amount, bal.Stock);
                    allowSend = false;
                    break;
                }
            }

            if(!allowSend)
                return null;

            return true;
        }
    }
}
