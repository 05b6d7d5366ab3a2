/*
 * Splits an order into SequenceLength parts when that length is above 1. The original keeps part 1
 * under a new base number from the generator. Parts 2..n are deep clones that get a "-i" suffix,
 * move to the state named by the action parameter and take a share of each item's amount and free
 * pieces from SplitAmount. Each clone is created through the injected SaveAction, and its
 * quantities are subtracted from the original's items, which the action then returns.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;

namespace Dalnetix.TOrder.Service.StateMachine
{
  public class SplitAction : TOAction
  {
    private readonly IHibernateDaoSupportImpl _dao;
    private readonly OrderNumberGenerator _orderNumberGenerator;
    private readonly SaveAction _saveAction;

    public SplitAction(IHibernateDaoSupportImpl dao, OrderNumberGenerator orderNumberGenerator, SaveAction saveAction)
    {
      _dao = dao;
      _orderNumberGenerator = orderNumberGenerator;
      _saveAction = saveAction;
    }

    protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
    {
      var order = context.TO;

      var count = order.SequenceLength ?? 1;
      if (count <= 1)
      {
        return Task.FromResult(Done(order));
      }

      var stateToKey = m_params;
      // The parameter is the key of an active state in the STATEMACHINE_TRANSFERORDERS group; if
      // it is not found, the split fails before any order is changed.
      var stateTo = _dao.GetActive<DramerexType>().Where(t => t.Key == stateToKey && t.DramerexTypeGroup.Key == "STATEMACHINE_TRANSFERORDERS").FirstOrDefault()?.CreateDto();
      if (stateTo == null)
      {
        Log.Warning("Invalid FSM configuration, {StateTo} not found for split action", stateToKey);
        return Task.FromResult(Fail("Unable to split order"));
      }

      // Note2 gets the same base number, and each clone appends "-i" to it, so base N gives N-2,
      // N-3 and so on.
      order.OrderNumber = order.Note2 = _orderNumberGenerator.Get(order.OrderNumber, order.InstitutionId, order.Owner).TrimEnd('_');
      var orders = new List<TransferOrderDto>(count);
      for (byte i = 2; i <= count; i++)
      {
        var o = order.DeepClone();
        o.SequenceNumber = i;
        o.OrderNumber = o.OrderNumber + "-" + i;
        o.State = stateTo;
        // j advances only when an item is kept, because RemoveAt shifts the next item into slot j;
        // kept items get an empty id so that Create stores them as new rows.
        for (int j = 0; j <  o.Items.Count;)
        {
          var item = o.Items[j];
          var amount = item.Amount;

          item.Amount = SplitAmount(item.Amount, i, count, item.SpecialOffers?.FirstOrDefault(d => d.Id == item.SalesDiscountId)?.Paid);
          item.FreePieces = SplitAmount(item.FreePieces, i, count, item.SpecialOffers?.FirstOrDefault(d => d.Id == item.SalesDiscountId)?.Free);
          if (item.Amount == 0 && item.FreePieces == 0)
          {
            o.Items.RemoveAt(j);
          }
          else
          {
            item.Id = Guid.Empty;
            ++j;
          }
        }

        // The first part with no items stops the split. Parts already built and the original get
        // SequenceLength set to the number of parts kept.
        if (o.Items.Any())
        {
          orders.Add(o);
        }
        else
        {
          foreach(var x in orders)
          {
            x.SequenceLength = (byte)(i - 1);
          }
          order.SequenceLength = (byte)(i - 1);
          break;
        }
      }

      foreach (var o in orders)
      {
        _saveAction.Create(o, context.Audit, null);
        foreach (var item in o.Items)
        {
          // Single expects each product to appear exactly once on the original order, or it
          // throws.
          var r = order.Items.Single(i => i.ProductId == item.ProductId);
          r.Amount -= item.Amount;
          r.FreePieces -= item.FreePieces;
        }
      }

      order.SequenceNumber = 1;
      return Task.FromResult(Done(order));
    }

    /// <summary>
    /// Spreads totalAmount over partsCount parts and returns the share of the 1-based part. With a
    /// multiple, whole steps are dealt round-robin first, and a multiple of 0 uses partsCount as
    /// the step. The remainder then goes out one unit at a time, round-robin, only to parts holding
    /// the current minimum. For example, 10 over 3 parts with multiple 4 gives [4,4,2]; with no
    /// multiple it gives [4,3,3].
    /// </summary>
    private static decimal SplitAmount(decimal totalAmount, byte part, byte partsCount, int? multiple)
    {
      if (totalAmount == 0)
      {
        return 0;
      }

      var v = new decimal[partsCount];
      var x = 0;
      if (multiple!=null)
      {
        var step = multiple == 0 ? partsCount : multiple.Value;
        while (totalAmount >= step)
        {
          v[(x++) % partsCount] += step;
          totalAmount -= step;
        }
      }

      while (totalAmount > 0)
      {
        var min = v.Min();
        var i = x % partsCount;
        if (v[i] == min)
        {
          ++v[i];
          totalAmount -= 1;
        }

        ++x;
      }

      return v[part - 1];
    }
  }
}
