/*
 * Checks a transfer order against available stock. A system flag chooses the source: a REST call
 * through a mobile proxy when the flag is off, or the distributor service when it is on. For each
 * item with a positive amount, an error is added if its product has no stock row or if its amount
 * exceeds the stock. When no list could be obtained, a single "could not check" error is added
 * instead. The result is whether the shared errors collection is empty, so errors added before
 * this validator also make it fail.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welvolor.Dalnetix.Common;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Resources.Strings;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Spring.Validation;

namespace Dalnetix.TOrder.Service.Stock
{
    /// <summary>
    /// Helper class to check if order contains requested ammounts in stock
    /// </summary>
    public class OrderEnoughStockValidator : BaseValidator
    {
        public IMaintainDistributorService MaintainDistributorService { get; set; }

        #region Overrides of BaseValidator

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var Order = validationContext as TransferOrderDto;

            // Only the exact string "1" selects the local service. A missing row or any other
            // value uses the remote call.
            bool monitorBeChanges = "1" == SysInfoTable.MONITOR_BE_CHANGES?.Value ? true : false;
            List<StockInfoDto> stocks = null;

            if (!monitorBeChanges)
            {
                try {
                    // Blocking on Result wraps failures in AggregateException, and every exception
                    // is swallowed here. That leaves stocks null, which the check below reports as
                    // one error.
                    stocks = AsyncCall(Order)?.Result;
                }
                catch (System.Exception)
                {
                }
            } else
            {
                // Exceptions from this branch are not caught, unlike those from the remote branch.
                stocks = MaintainDistributorService.GetStock(Order.DistributorId, Order.Institution?.Id, Order.DistribInstCode, Order.Date, templateId: Order.Template?.Id, billToInstitutionId: Order.BillToInstitutionId, FSMTypeKey: Order.Template?.FSMTypeKey).ToList();
            }

            if (stocks == null) { errors.AddError("error", new Spring.Validation.ErrorMessage(Dalnetix.Resources.Strings.Messages.msgOrderEnoughStockValidator_CouldNotCheckStockOnTheServer)); } else
            {
                processStock(stocks, Order, errors);
            }

            // Errors already present in the collection count here too, not only those added by
            // this validator.
            return errors.IsEmpty;
        }

        private static async Task<List<StockInfoDto>> AsyncCall(TransferOrderDto Order)
        {
            var proxy = await MobileProxy.Create().ConfigureAwait(false);

            // A missing proxy yields null, which Validate reports as "could not check stock".
            if (proxy == null) { return null; }

            // The anonymous object's member names become the request parameter names. Any
            // exception thrown while building or sending the request surfaces in Validate's catch.
            return await proxy.CallRestServiceAsync<List<StockInfoDto>>("Order/GetStockInfo", 
            new { 
                Order.DistributorId, 
                institutionId = Order.Institution.Id,
                Order.DistribInstCode, 
                Order.Date, 
                noCache = false,
                templateId = Order.Template.Id,
                Order.BillToInstitutionId,
                Order.Template?.FSMTypeKey
            }).ConfigureAwait(false);
        }

        #endregion

        private void processStock(List<StockInfoDto> stocks, TransferOrderDto Order, IValidationErrors errors)
        {
            // This is a deferred query, so it is evaluated separately by each loop below.
            var items = Order.Items.Where(x => x.Amount > 0);

            // Products with no stock row at all. The stock amount is set to -1 only to fill
            // ErrorItem, and the message shows the name and the ordered amount.
            foreach (var item in items.Where(i => !stocks.Any(s => s.ProductId == i.ProductId)).Select(i => new ErrorItem(i.ProductId, i.Amount, -1)).ToList())
            {
                // The product name falls back to the id text when the product is not in the table.
                var product = Products.ET[item.ProductId];

                errors.AddError("error", new Spring.Validation.ErrorMessage(string.Format(Dalnetix.Resources.Strings.Messages.msgOrderEnoughStockValidator_ProductNotFound, product?.Name ?? item.ProductId.ToString(), item.OrderAmount)));
            }

            // Over-stock case: for example, an amount of 10 against a stock of 4 reports both
            // numbers. If several rows share a product, any row with less stock triggers the
            // error, and the first such row's stock is reported.
            foreach (var item in items.Where(i => stocks.Any(s => (s.ProductId == i.ProductId) && (i.Amount > s.Stock))).Select(i => new ErrorItem(i.ProductId, i.Amount, stocks.FirstOrDefault(s => (s.ProductId == i.ProductId) && (i.Amount > s.Stock)).Stock)).ToList())
            {
                var product = Products.ET[item.ProductId];

                errors.AddError("error", new Spring.Validation.ErrorMessage(string.Format(Dalnetix.Resources.Strings.Messages.msgOrderEnoughStockValidator_LowStockOnProduct, product?.Name ?? item.ProductId.ToString(), item.OrderAmount, item.StockAmount)));
            }
        }

        /// <summary>
        /// Carries the product, ordered amount and stock amount into the message formatting above.
        /// </summary>
        public class ErrorItem
        {
            public System.Guid ProductId { get; set; }
            public decimal OrderAmount { get; set; }
            public decimal StockAmount { get; set; }
            public ErrorItem(System.Guid productId, decimal orderAmount, decimal stockAmount)
            {
                ProductId = productId;
                OrderAmount = orderAmount;
                StockAmount = stockAmount;
            }
        }

    }
}
