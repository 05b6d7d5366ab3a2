/*
 * Drives GenericOrderHandler against a fake IManageOrderService whose transitions form a small
 * state machine: New goes to Started, Started to Exported or Error, and a save loop stays on New.
 * The fake's PerformAction moves the passed order to the target state and logs each call, so tests
 * can check which actions ran and in what order. Further tests cover note appending, item
 * splitting, child orders, result messages and the export preprocessors.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Tests.Fakes;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Middleware;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Tests.TOrderExportContract;

public class OrderExportTests
{
    private static readonly Guid New = Guid.NewGuid(), Started = Guid.NewGuid(), Exported = Guid.NewGuid(), Error = Guid.NewGuid();

    /// <summary>
    /// Each transition is paired with the state the fake PerformAction moves the order to; the
    /// handler picks a transition by its ActionIds and the order's current state.
    /// </summary>
    private static readonly Dictionary<string, (TransitionDto T, Guid To)> Transitions = new()
    {
        ["start"] = (new TransitionDto { Id = "start", StateFrom = New, ActionIds = ["TO_EXPORT_TO_DISTR_START"] }, Started),
        ["export"] = (new TransitionDto { Id = "export", StateFrom = Started, ActionIds = ["TO_EXPORT_TO_DISTR"] }, Exported),
        ["error"] = (new TransitionDto { Id = "error", StateFrom = Started, ActionIds = ["TO_APPERROR"] }, Error),
        ["save"] = (new TransitionDto { Id = "save", StateFrom = New, ActionIds = [], Description = "__SAVE__" }, New),
    };

    /// <summary>
    /// Each log entry is "transition id:number of note lines" taken when the action runs, which
    /// shows whether a note was written before it. A predicate returning false makes the fake
    /// reject that action with "no stock" and leave the state unchanged.
    /// </summary>
    private static (GenericOrderHandler, List<string>) Handler(Func<string, bool> valid = null)
    {
        var performed = new List<string>();
        var service = Fake.Of<IManageOrderService>(
            ("GetValidTransitions", _ => Transitions.Values.Select(x => x.T).ToList()),
            ("PerformAction", a =>
            {
                var (id, order) = ((string)a[0], (TransferOrderDto)a[1]);
                performed.Add($"{id}:{order.Note?.Split('\n').Length ?? 0}");
                if (valid != null && !valid(id)) return new ActionResultDto { IsValid = false, ErrorMessages = ["no stock"] };
                // The passed order itself gets the new state, so the handler sees it move on; the
                // returned order is a new object.
                order.State = new DramerexTypeDto { Id = Transitions[id].To };
                return new ActionResultDto { IsValid = true, Order = new TransferOrderDto { Id = Guid.NewGuid(), State = order.State } };
            }));
        return (new GenericOrderHandler(service), performed);
    }

    private static TransferOrderDto Order(Guid state) => new() { State = new DramerexTypeDto { Id = state } };

    [Fact]
    public void An_action_not_possible_from_the_state_runs_through_the_via_action_first()
    {
        // From New the export transition does not exist, so the handler first runs the start
        // action; both log entries show one note line, so "sent" is added before the first action.
        var (handler, performed) = Handler();
        var order = Order(New);

        Assert.True(handler.PerformAction(order, ExportAction.ExportToDistributor, ExportAction.StartExportToDistributor, "sent"));
        Assert.Equal(["start:1", "export:1"], performed);
        Assert.EndsWith(": sent", order.Note);
        Assert.Equal(Exported, order.State.Id);

        Assert.Equal("TO_DISTR_SPLIT", GenericOrderHandler.MapAction(ExportAction.Splitted));
        Assert.Equal([Transitions["save"].T], handler.GetTransitions().Where(t => t.Description == "__SAVE__"));
    }

    [Fact]
    public void A_missing_transition_or_a_rejected_action_moves_the_order_to_AppError()
    {
        // Export is rejected: the log shows no note at that call, then the error transition runs
        // with one note line holding the rejection message.
        var (handler, performed) = Handler(id => id != "export");
        var order = Order(Started);
        Assert.False(handler.PerformAction(order, ExportAction.ExportToDistributor));
        Assert.Equal(["export:0", "error:1"], performed);
        Assert.EndsWith(": no stock", order.Note);
        Assert.Equal(Error, order.State.Id);

        (handler, performed) = Handler();
        // From Exported no transition exists for the error path, so nothing runs at all; SaveOrder
        // gives null because the save transition starts only from New.
        Assert.False(handler.PerformAction(Order(Exported), ExportAction.FailedOrder));
        Assert.Empty(performed);
        Assert.Null(handler.SaveOrder(Order(Exported)));
    }

    [Fact]
    public void Notes_are_prepended_newest_first_and_capped()
    {
        var order = new TransferOrderDto();
        GenericOrderHandler.AppendNote(order, "first");
        // Whitespace-only text adds no line: after three calls only two lines exist, newest on
        // top.
        GenericOrderHandler.AppendNote(order, " ");
        GenericOrderHandler.AppendNote(order, "second", useNote2: false);
        Assert.EndsWith("second", order.Note.Split('\n')[0]);
        Assert.EndsWith("first", order.Note.Split('\n')[1]);

        // The test expects Note cut to 3904 characters ending in "...", and Note2 cut to 3900
        // characters from 4000.
        GenericOrderHandler.AppendNote(order, new string('x', 3870));
        Assert.Equal(3904, order.Note.Length);
        Assert.EndsWith("...", order.Note);
        GenericOrderHandler.AppendNote(order, new string('y', 4000), useNote2: true);
        Assert.Equal(3900, order.Note2.Length);
    }

    [Fact]
    public void Split_moves_the_missing_quantity_to_a_new_item()
    {
        var item = new TransferOrderItemDto { Amount = 10, FreePieces = 2, StoredDiscount = 5 };
        // Free pieces count toward the missing amount first: 5 missing takes both free pieces and
        // 3 paid ones, leaving the original with 7 paid and 0 free; its StoredDiscount is cleared.
        var missing = item.SplitItem(new ItemResult { MissingAmount = 5 }, includeFreePieces: false);
        Assert.Equal((3m, 2m), (missing.Amount, missing.FreePieces));
        Assert.Equal((7m, 0m), (item.Amount, item.FreePieces));
        Assert.Null(item.StoredDiscount);

        var separate = new TransferOrderItemDto { Amount = 10, FreePieces = 2 };
        // With SupportFreeAmount the paid and free shortfalls are handled separately: 4 paid and 1
        // free move, 6 and 1 stay.
        var part = separate.SplitItem(new ItemResult { MissingAmount = 4, MissingFreeAmount = 1, SupportFreeAmount = true }, false);
        Assert.Equal((4m, 1m, 6m, 1m), (part.Amount, part.FreePieces, separate.Amount, separate.FreePieces));

        var all = new TransferOrderItemDto { Amount = 3 };
        // When the whole amount is missing the same item comes back and no new one is made.
        Assert.Same(all, all.SplitItem(new ItemResult { MissingAmount = 3 }, false));
    }

    [Fact]
    public void Child_orders_point_at_the_top_order_and_results_join_item_messages()
    {
        var top = new TransferOrderDto { Id = Guid.NewGuid(), State = new DramerexTypeDto { Id = New }, Items = [new TransferOrderItemDto()] };
        // A grandchild still points at the top order, not at its own parent; the child starts with
        // no items and a State object of its own.
        var child = top.CreateEmptyChildOrder();
        Assert.Equal(top.Id, child.ParentOrderId);
        Assert.Equal(top.Id, child.CreateEmptyChildOrder().ParentOrderId);
        Assert.True(child.IsEmpty());
        Assert.NotSame(top.State, child.State);

        // The format argument gives "1 items"; each item message follows as "product name:
        // message" with a newline, and a whitespace-only message is left out.
        var result = new OrderResult(top, OrderResultStatus.Confirmed, "{0} items", 1);
        result.Items.Add(new ItemResult { Product = new ProductDto { Name = "Aspirin" }, Message = "short" });
        result.Items.Add(new ItemResult { Message = " " });
        Assert.Equal($"1 items{Environment.NewLine}Aspirin: short{Environment.NewLine}", result.GetFullMessage());
    }

    [Fact]
    public void Preprocessors_drop_future_orders_and_skipped_fsm_types()
    {
        var skip = Guid.NewGuid();
        // An order at 23:00 today is kept while tomorrow's is dropped, and the third falls to the
        // skipped FSM type; the output of one preprocessor feeds the next.
        TransferOrderDto[] orders = [new() { Date = DateTime.Today.AddHours(23), FSMType = new() { Id = Guid.NewGuid() } }, new() { Date = DateTime.Today.AddDays(1), FSMType = new() { Id = Guid.NewGuid() } }, new() { Date = DateTime.Today, FSMType = new() { Id = skip } }];

        var kept = new SkipFsmType([skip]).ListOrdersForExport(new SkipFutureOrders().ListOrdersForExport(orders));
        Assert.Equal([orders[0]], kept);
    }
}
