/*
 * Reports order lines that would take a product's stock below its minimum, but only for orders
 * whose stock has been checked. If no line carries any stock data, it fails at once with a single
 * error. Otherwise it tests each line that has both stock values and a positive quantity. Every
 * failing line adds an error, and the result goes to ProcessActions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Spring.Validation;
using welvolor.dalnetix.Core.Objects.TransferOrders;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    public class StockValidator : BaseSimpleValidator
    {

        /// <summary>
        /// Optional prefix for the per-product error. When it is empty a default text is used
        /// instead, and the product name is appended in both cases.
        /// </summary>
        protected string Message { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            throw new NotImplementedException();
        }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if (!EvaluateWhen(validationContext, contextParams))
                return true;

            TOtemplateInstanceBO order = EvaluateTest(validationContext, contextParams) as TOtemplateInstanceBO;
            if (order == null)
                throw new ArgumentNullException("order", "Order was not passed to validator");

            if (!order.Values.StockChecked)
                return true;

            // When no line has stock or minimal stock, the order fails with one general message
            // instead of per-product errors.
            bool retVal = order.TOvaluesProducts.Any(x => x.Stock.HasValue || x.MinimalStock.HasValue);

            if (!retVal)
            {
                errors.AddError("validationSummary", new ErrorMessage("Recuerda que sin conexión a internet el pedido solo puede guardarse."));
                ProcessActions(false, validationContext, contextParams, errors);
                return false;
            }

            foreach (var item in order.TOvaluesProducts.Where(x => x.Stock.HasValue && x.MinimalStock.HasValue && (x.Value > 0)).ToList())
            {

                // Example: stock 10, minimal stock 3 and quantity 8 leave 2, which is below 3, so
                // the line fails. Quantity 7 leaves exactly 3 and passes.
                if (((item.Stock - item.Value) < (item.MinimalStock)) && (item.Stock - item.Value).HasValue && item.MinimalStock.HasValue)
                {

                    errors.AddError("validationSummary", new ErrorMessage(String.Format((String.IsNullOrEmpty(Message) ? "Stock is bellow minimal for product " : Message) + item.Product.ProductName)));

                    retVal = false;
                }
            }
            ProcessActions(retVal, validationContext, contextParams, errors);
            return retVal;
        }
    }
}
