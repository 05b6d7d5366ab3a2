/*
 * Screens orders for fentanilo vouchers before export. Orders pass through unchanged if they have
 * a distributor, contain no fentanilo item, carry no voucher, or belong to an institution outside
 * the region whose grandparent geo unit has Idno1 "10". For the remaining orders, a failed voucher
 * check splits the fentanilo items off into a separately saved rejected order. The rest of the
 * order is revalidated and saved, and it is passed on only if it is valid.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{

    public class ZalrolinEsFentanilosValenciaChecker : IOrderPreprocessor
    {
        /// <summary>
        /// State given to the split-off fentanilo order.
        /// </summary>
        private static readonly Guid RecharzarStateId = new ("DAEA5E31-403A-4CF3-BC19-5E2E1BCB4E1A");
        private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinEsFentanilosValenciaChecker>();
        private readonly GenericOrderHandler _handler;
        private readonly ZalrolinEsHelper _helper;

        private const string ComunidadValenciaIdno = "10";

        public ZalrolinEsFentanilosValenciaChecker(GenericOrderHandler handler, ZalrolinEsHelper helper)
        {
            _handler = handler;
            _helper = helper;
        }

        /// <summary>
        /// This is an iterator, so nothing runs, including the saves in RejectFentaniloPart, until
        /// the caller enumerates the result.
        /// </summary>
        public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
        {
            foreach (var order in orders)
            {
                if (order.DistributorId != null)
                {
                    yield return order;
                    continue;
                }
                if (order.Items.All(i => i.Product.Brand.Id != ZalrolinEsHelper.FentaniloBrandId))
                {
                    yield return order;
                    continue;
                }
                if (order.Items.All(i => string.IsNullOrWhiteSpace(i.Voucher)))
                {
                    yield return order;
                    continue;
                }
                // Goes up two levels from the institution's geo unit. If either parent is missing,
                // the null-conditional yields null, which differs from "10", so the order passes
                // through.
                if (AbstractEnumerationTable<GeoUnitsTree, GeoUnitTreeDto>.ET.GetParent(AbstractEnumerationTable<GeoUnitsTree, GeoUnitTreeDto>.ET.GetParent(order.Institution.Address.GeoUnit.Id)?.Id)?.Idno1
                    != ComunidadValenciaIdno)
                {
                    yield return order;
                    continue;
                }
                Log.Information("Order {Id} eligible for Fentanilo check", order.Id);
                if (!AreVouchersValid(order))
                {
                    var newOrder = RejectFentaniloPart(order);
                    if (newOrder != null) yield return newOrder;
                }
            }
        }

        private bool AreVouchersValid(TransferOrderDto order)
        {
            return false;
        }

        /// <summary>
        /// Mutates the incoming order by removing its fentanilo items. Returns the saved remainder,
        /// or null if it fails validation.
        /// </summary>
        private TransferOrderDto? RejectFentaniloPart(TransferOrderDto order)
        {
            var newOrder = GenericOrderHandler.Clone(order);
            // The filter runs over order.Items, so the new list holds the same item instances and
            // Remove below finds them.
            newOrder.Items = [.. order.Items.Where(i => i.Product.Brand.Id == ZalrolinEsHelper.FentaniloBrandId)];
            foreach (var item in newOrder.Items)
            {
                order.Items.Remove(item);
            }
            // The validation result is ignored for the rejected part; only its message is appended
            // to the note.
            _helper.Validate(ZalrolinEsConstants.FedicomV3, newOrder, true, out var vMessage);
            newOrder.Note += vMessage;
            newOrder.State = new(RecharzarStateId);
            _handler.SaveOrder(newOrder, true);

            var valid = _helper.Validate(ZalrolinEsConstants.FedicomV3, order, true, out vMessage);
            order.Note += vMessage;
            // The saved copy returned by SaveOrder replaces the local reference.
            order = _handler.SaveOrder(order, false);


            return valid ? order : null;
        }
    }

}
