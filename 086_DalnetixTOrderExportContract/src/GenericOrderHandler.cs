/*
 * Moves transfer orders through the order service's state machine for export jobs. Each
 * ExportAction maps to an action id string, and the valid transitions whose ActionIds contain that
 * id decide two things: which orders are fetched, and which transition runs from an order's
 * current state. Failing to find exactly one transition, or failing to perform it, is reported by
 * performing AppError on the same order. Each AppError path skips that step when AppError itself
 * is the failing action. Note, clone and save helpers support re-saving and copying orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Contract;

public class GenericOrderHandler(IManageOrderService orderService)
{
    private readonly IManageOrderService _orderService = orderService;
    private static readonly ILogger Log = Serilog.Log.ForContext<GenericOrderHandler>();

    /// <summary>
    /// Every search in GetOrders shares this paging, built from 0 and int.MaxValue, and this
    /// sorting by Changedate, newest first.
    /// </summary>
    private static readonly PagingInfoDto Paging = new PagingInfoDto(0, int.MaxValue);
    private static readonly SortingInfoDto Sorting = new SortingInfoDto("Changedate", SortDirection.Descending);

    /// <summary>
    /// Returns the id that is matched against TransitionDto.ActionIds. None gives an empty string,
    /// and a value outside the enum throws ArgumentOutOfRangeException.
    /// </summary>
    public static string MapAction(ExportAction action)
    {
        switch (action)
        {
            case ExportAction.None:
                return string.Empty;
            case ExportAction.ExportToDistributor:
                return "TO_EXPORT_TO_DISTR";
            case ExportAction.CheckDistributor:
                return "TO_CHECK_DISTR_STATE";
            case ExportAction.FailedOrder:
                return "TO_DISTR_FAILED";
            case ExportAction.StartExportToDistributor:
                return "TO_EXPORT_TO_DISTR_START";
            case ExportAction.AppError:
                return "TO_APPERROR";
            case ExportAction.FailAuto:
                return "TO_FAILED_AUTO";
            case ExportAction.AutoOrder:
                return "TO_AUTO_ORDER";
            case ExportAction.StopOrdering:
                return "TO_STOP_ORDER";
            case ExportAction.Splitted:
                return "TO_DISTR_SPLIT";
            case ExportAction.RejectVoucher:
                return "TO_REJECT_VOUCHER";
            case ExportAction.ToClosed:
                return "TO_DISTR_CLOSED";
            default:
                throw new ArgumentOutOfRangeException(nameof(action), action, "Unknown exporter action");
        }
    }

    /// <summary>
    /// Runs one search per transition that carries the action, filtering on that transition's
    /// StateFrom and the optional date range, with items loaded. Each page is appended in
    /// transition order, and repeats are not removed.
    /// </summary>
    public List<TransferOrderDto> GetOrders(ExportAction action, DateTime? dateFrom = null, DateTime? dateTo = null)
    {
        var transitions = GetTransitions(action);
        var resultList = new List<TransferOrderDto>();

        foreach (var t in transitions)
        {
            var res = _orderService.SearchOrder(new TransferOrderSearchFilterDto
            {
                States = new List<Guid> { t.StateFrom },
                LoadItems = true,
                DateFrom = dateFrom,
                DateTo = dateTo
            }, Paging, Sorting);

            resultList.AddRange(res.CurrentData);
        }

        return resultList;
    }

    /// <summary>
    /// SingleOrDefault gives null when no transition starts at stateFrom and throws
    /// InvalidOperationException when two or more do; both PerformAction overloads catch that to
    /// detect duplicates.
    /// </summary>
    public TransitionDto GetTransition(ExportAction action, Guid stateFrom) => GetTransitions(action).SingleOrDefault(t => t.StateFrom == stateFrom);

    /// <summary>
    /// Queries the service on every call. None returns all valid transitions unfiltered; any other
    /// action returns only those whose ActionIds contain its mapped id.
    /// </summary>
    public IEnumerable<TransitionDto> GetTransitions(ExportAction action = ExportAction.None)
    {
        var transitions = _orderService.GetValidTransitions();

        if (action == ExportAction.None)
            return transitions;

        var mapped = MapAction(action);

        return transitions.Where(t => t.ActionIds.Contains(mapped));
    }

    /// <summary>
    /// Performs action directly when a transition for it exists from the current state; otherwise
    /// it performs viaAction first and then action. Returns false on a duplicate lookup or when
    /// either step fails.
    /// </summary>
    public bool PerformAction(TransferOrderDto order, ExportAction action, ExportAction viaAction, string note = null)
    {
        Log.Information("Performing '{Action}' via '{ViaAction} on order id: '{Id}', parent id '{ParentId}' with state '{StateId}'",
                        action, viaAction, order.Id, order.ParentOrderId, order.State.Id);

        bool create;

        try
        {
            create = CanPerformAction(action, order.State.Id);
        }
        catch (InvalidOperationException)
        {
            var msg = $"Duplicate transition found for action '{action}' and state from '{order.State.Id}', ";
            Log.Error(msg);

            // Raising AppError when AppError itself is the failing action would recurse, so that
            // case only logs.
            if (action != ExportAction.AppError)
            {
                PerformAction(order, ExportAction.AppError, note + "\n" + msg);
            }

            return false;
        }

        if (!create)
        {
            // The note goes with viaAction here, so the final call below passes null and the note
            // is added only once.
            if (!PerformAction(order, viaAction, note))
            {
                return false;
            }
        }

        return PerformAction(order, action, create ? note : null);
    }

    /// <summary>
    /// Appends the note, finds the single transition for action from order.State.Id and asks the
    /// service to perform it. On a duplicate, a missing transition or an invalid result, it logs,
    /// performs AppError with the reason and returns false.
    /// </summary>
    public bool PerformAction(TransferOrderDto order, ExportAction action, string note = null, bool useNote2 = false)
    {
        Log.Information("Performing '{Action}' on order id: '{Id}', parent id '{ParentId}' with state '{StateId}'",
                        action, order.Id, order.ParentOrderId, order.State.Id);

        // The note is added before the lookup, so it stays on the order even when the action then
        // fails.
        AppendNote(order, note, useNote2);

        TransitionDto action2;
        try
        {
            action2 = GetTransition(action, order.State.Id);
        }
        catch (InvalidOperationException)
        {
            var msg = $"Duplicate transition found for action '{action}' and state from '{order.State.Id}', ";
            Log.Error(msg);

            if (action != ExportAction.AppError)
            {
                PerformAction(order, ExportAction.AppError, msg);
            }

            return false;
        }

        if (action2 is null)
        {
            if (Log.IsEnabled(Serilog.Events.LogEventLevel.Error))
            {
                Log.Error("No transition found for action '{Action}' and state from '{StateId}'",
                            action, order.State.Id);
            }

            if (action != ExportAction.AppError)
            {
                PerformAction(order, ExportAction.AppError,
                              $"No transition found for action '{action}' and state from '{order.State.Id}'");
            }

            return false;
        }

        // For AppError an invalid result is not checked: it falls through, copies the returned id
        // and returns true.
        var result = _orderService.PerformAction(action2.Id, order, true);
        if (!result.IsValid
            && action != ExportAction.AppError)
        {
            var msg = string.Join("\n", result.ErrorMessages);
            Log.Error("Can't perform action id: '{ActionId}' for order id: '{Id}' due to: {Msg}",
                        action2.Id, order.Id, msg);

            PerformAction(order, ExportAction.AppError, msg);

            return false;
        }

        // The id the service returns is written back, so later calls on this order object use it.
        order.Id = result.Order.Id;
        return true;
    }

    public bool CanPerformAction(ExportAction action, Guid stateFrom) => GetTransition(action, stateFrom) is not null;

    /// <summary>
    /// Saves through the first transition from the current state whose Description is "__SAVE__";
    /// because FirstOrDefault is used, duplicates do not throw here. With no such transition it
    /// performs AppError and returns null. Otherwise it returns the service's order even when
    /// invalid, and records state history only for a valid result when saveHistory is set.
    /// </summary>
    public TransferOrderDto SaveOrder(TransferOrderDto order, bool saveHistory = false)
    {
        var action2 = GetTransitions().FirstOrDefault(t => t.StateFrom == order.State.Id
                                                        && t.Description == "__SAVE__");

        if (action2 is null)
        {
            PerformAction(order, ExportAction.AppError, "Can't save order");
            return null;
        }

        var result = _orderService.PerformAction(action2.Id, order, true);
        if (saveHistory && result.IsValid)
        {
            _orderService.SaveStateHistory(result.Order.Id, order.State.Id);
        }

        return result.Order;
    }

    /// <summary>
    /// Prepends a local-time stamped note to Note or Note2, newest first, keeping the text near
    /// 3900 characters. A blank note changes nothing.
    /// </summary>
    public static void AppendNote(TransferOrderDto order, string note, bool useNote2 = false)
    {
        if (string.IsNullOrWhiteSpace(note))
        {
            return;
        }

        Log.Information("Adding note: {Note}", note);

        note = $"{DateTime.Now:dd.MM. HH:mm}: {note}";
        var orig = useNote2 ? order.Note2 : order.Note;

        const int MAX_LEN = 3900;

        // A note over the limit replaces all existing text: its first 3897 characters plus "..."
        // make exactly 3900.
        if (note.Length > MAX_LEN)
        {
            orig = note[..(MAX_LEN - 3)] + "...";
        }
        else if (string.IsNullOrWhiteSpace(orig))
        {
            orig = note;
        }
        else if (orig.Length + note.Length > MAX_LEN)
        {
            orig = $"{note}\n{orig[..(MAX_LEN - note.Length)]}...";
        }
        else
        {
            orig = note + "\n" + orig;
        }

        if (useNote2)
        {
            order.Note2 = orig;
        }
        else
        {
            order.Note = orig;
        }
    }

    /// <summary>
    /// Builds a new order from the source's fields. Id is not copied, AvailableActions gets its own
    /// collection, and State and other object members are assigned as is. Items are cloned one by
    /// one, or left empty when cloneItems is false.
    /// </summary>
    public static TransferOrderDto Clone(TransferOrderDto order, bool cloneItems = true)
    {
        return new TransferOrderDto
        {
            Institution = order.Institution,
            InstitutionId = order.InstitutionId,
            BillToInstitution = order.BillToInstitution,
            BillToInstitutionId = order.BillToInstitutionId,
            Date = order.Date,
            DistributorEmail = order.DistributorEmail,
            DistributorId = order.DistributorId,
            DistributorName = order.DistributorName,
            FSMType = order.FSMType,
            IsEditable = order.IsEditable,
            IsValid = order.IsValid,
            State = order.State,
            Note = order.Note,
            Owner = order.Owner,
            OwnerName = order.OwnerName,
            OwnerLastName = order.OwnerLastName,
            Name = order.Name,
            ParentOrderId = order.ParentOrderId,
            TemplateId = order.TemplateId,
            TemplateName = order.TemplateName,
            TotalPrice = order.TotalPrice,
            Type = order.Type,
            WhTransId = order.WhTransId,
            AvailableActions = order.AvailableActions is null ? null : [.. order.AvailableActions],
            DistribInstCode = order.DistribInstCode,
            OrderNumber = order.OrderNumber,
            ShippingDate = order.ShippingDate,
            SecondDistributorId = order.SecondDistributorId,
            SecondDistribInstCode = order.SecondDistribInstCode,
            PharmacistName = order.PharmacistName,
            PharmacistEmail = order.PharmacistEmail,
            DistributorOrderNumber = order.DistributorOrderNumber,
            PaymentDueDate = order.PaymentDueDate,
            Profitability = order.Profitability,
            Items = cloneItems
                        ? order.Items.Select(Clone).ToList()
                        : []
        };
    }

    /// <summary>
    /// Copies the item's fields; AvailableRatios becomes a new list or stays null, and
    /// StoredDiscount is not copied.
    /// </summary>
    public static TransferOrderItemDto Clone(TransferOrderItemDto item)
    {
        return new TransferOrderItemDto
        {
            Amount = item.Amount,
            AvailableRatios = item.AvailableRatios?.ToList(),
            AvgPrice = item.AvgPrice,
            CashDiscount = item.CashDiscount,
            Currency = item.Currency,
            Discount = item.Discount,
            DiscountNoleg = item.DiscountNoleg,
            FreePieces = item.FreePieces,
            IsValid = item.IsValid,
            Price = item.Price,
            Product = item.Product,
            ReturnPieces = item.ReturnPieces,
            TotalPieces = item.TotalPieces,
            Type = item.Type,
            Group = item.Group,
            ReturnPrice = item.ReturnPrice,
            UnitPrice = item.UnitPrice,
            ItemId = item.ItemId,
            SalesDiscountId = item.SalesDiscountId,
            DistributorActionCode = item.DistributorActionCode
        };
    }
}
