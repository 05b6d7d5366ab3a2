/*
 * Prepares orders for export by confirming, through the Sicomeps client, the vouchers their items
 * carry. Orders without a pharmacy-reported voucher pass through unchanged. For the others,
 * rejected items are split off into a child order, or the whole order is failed, through the
 * generic order handler.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    public class ConfirmValePreprocessor : IOrderPreprocessor
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ConfirmValePreprocessor>();
        private readonly SicomepsClient _client;
        private readonly GenericOrderHandler _handler;

        public ConfirmValePreprocessor(SicomepsClient client, IManageOrderService orderService, string errorActionId, GenericOrderHandler handler)
        {
            this._client = client;
            _handler = handler;
        }

        public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
        {
            var preparedOrders = new List<TransferOrderDto>();
            foreach (var o in orders)
            {
                // The order passes on untouched when no item has both the pharmacy-reported flag
                // and a non-blank voucher.
                if (o.Items.All(i => !i.VoucherReportedByPharmacy || string.IsNullOrWhiteSpace(i.Voucher)))
                {
                    preparedOrders.Add(o);
                    continue;
                }

                try
                {
                    // Automatically confirm vouchers
                    var response = _client.Confirm(o).Result;

                    // A non-zero CodigoError marks a rejected voucher; each rejection becomes a
                    // 'voucher code: description' line in the note.
                    var errors = response.Where(r => r.CodigoError != 0).ToList();
                    if (errors.Count != 0)
                    {
                        var errorMessage = string.Join(Environment.NewLine, errors.Select(e => e.CodigoVale + ": " + e.DescripcionError));
                        // Holds the items whose voucher was rejected, matched to the errors by
                        // voucher code; they are removed from the order by reference.
                        var confirmedItems = o.Items.Where(i => errors.Any(e => e.CodigoVale == i.Voucher)).ToList();
                        Log.Information("{RejectedCount} of {TotalCount} items were rejected by Sicomeps from order {Id}", confirmedItems.Count, o.Items.Count, o.Id);
                        // If only some items were rejected, they move to a cloned child order in
                        // the rejected-voucher state, and this order goes on to export. If all
                        // were rejected, the order is marked failed and left out of the result.
                        if (confirmedItems.Count != o.Items.Count)
                        {
                            var invalidOrder = GenericOrderHandler.Clone(o, cloneItems: false);
                            invalidOrder.ParentOrderId = o.Id;
                            invalidOrder.Note = errorMessage;
                            invalidOrder.Items = confirmedItems;
                            invalidOrder.State = new DramerexTypeDto(ZalrolinEsHelper.ValeRechazadoStateId); // Vale rechazado
                            _handler.SaveOrder(invalidOrder, true);
                            foreach (var item in confirmedItems)
                            {
                                o.Items.Remove(item);
                            }

                        }
                        else
                        {
                            o.Note = errorMessage;
                            _handler.PerformAction(o, ExportAction.FailedOrder);
                            continue;
                        }
                    }

                    // Setting voucher date
                    var acceptedVouchers = o.Items.Where(i => !string.IsNullOrWhiteSpace(i.Voucher) && errors.All(e => e.CodigoVale != i.Voucher)).ToList();
                    foreach (var item in acceptedVouchers)
                    {
                        item.VoucherDate = DateTime.Today.ToUtcDate();
                    }

                    _handler.SaveOrder(o, saveHistory: false);
                }
                catch (Exception ex)
                {
                    // Any exception while confirming or saving drops the order from this export
                    // run; it is only logged.
                    Log.Error(ex, "Error confirming voucher");
                    continue;
                }

                preparedOrders.Add(o);
            }
            return preparedOrders;
        }
    }
}
