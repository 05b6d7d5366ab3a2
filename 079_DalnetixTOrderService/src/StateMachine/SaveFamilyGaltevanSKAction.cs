/*
 * Recalculates an order and then writes its summary discount percentage onto the stored values of
 * items in the orders that GetOrderFamily returns for this order's id. Only items with a zero
 * discount of their own are changed, and only when their products are outside the excluded product
 * groups. The calculator runs first so the percentage written matches the current totals. The
 * order is then passed to Modify and put back into the process context.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TransferOrder.Common;
using Welvolor.StateMachine;

namespace Dalnetix.TOrder.Service.StateMachine
{
  public class SaveFamilyGaltevanSKAction : SaveAction
  {
    public IManageOrderService OrderService { get; set; }

    public IProductSearchService ProductSearchService { get; set; }

    public ICalculationManager CalculationManager { get; set; }

    protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
    {
      var dto = context.TO;
      var audit = context.Audit;

      dto = CalculationManager.Calculator.Calculate(dto);

      var rxOrders = OrderService.GetOrderFamily(dto.Id, true, false);
      if (rxOrders != null && rxOrders.Count() > 0)
      {
        // The SelectMany/Select projection is deferred, so it is enumerated again for each item
        // checked by Contains in the filter below.
        var rxProducts = ProductSearchService.GetProductGroupsByTypeKey(ProductGroupTypes.TO_ExcludedGroups.Key)
          .SelectMany(x => x.Items)
          .Select(x => x.Product.Id);

        foreach(var o in rxOrders)
        {
          foreach (var i in o.Items.Where(x => x.Discount == 0 && !rxProducts.Contains(x.Product.Id)))
          {
            var value = ToValueDao.Find(i.Id, false);
            value.DiscountNonleg = dto.SummaryTotalDiscountPercentage;
            ToValueDao.Save(value);
          }
        }
      }

      Modify(dto, null);

      context.TO = dto;
      return Task.FromResult(Done(dto));
    }
  }
}
