/*
 * Tests cycle plan rules: the date conditions for opening, submitting and approving, call
 * capacity, the manager edit and finalize actions with their item actions, audit records, the
 * service's PerformAction path through the state machine, and CyclePlanHelper's item status
 * checks. Services, DAOs and the state machine are built with Fake.Of, whose lambdas record calls
 * or return fixed results. Plans and items are plain DTOs wrapped in a CyclePlanProcess.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Dto.Helper;
using Dalnetix.CyclePlan.Providers;
using Dalnetix.CyclePlan.StateMachine;
using Dalnetix.StateMachine;
using Dalnetix.Tests.Fakes;
using Welvolor.StateMachine;

namespace Dalnetix.Tests.CyclePlanService;

public class CyclePlanRulesTests
{
    /// <summary>
    /// Actions and conditions read the plan from the process, so each test wraps its DTO here.
    /// </summary>
    private static CyclePlanProcess Process(CyclePlanDto plan) => new() { CyclePlan = plan };

    /// <summary>
    /// Each item gets fresh ids for itself, its target and its status; audit records and saved
    /// ratings read the target id. Current frequency defaults to 1 and proposed to none.
    /// </summary>
    private static CyclePlanItemDto Item(PlanItemStatus status, decimal current = 1, decimal? proposed = null) => new()
    {
        Id = Guid.NewGuid(), ItemStatus = status, CurrentFreq = current, ProposedFreq = proposed,
        Target = new CyclePlanTargetDto { Id = Guid.NewGuid() }, Status = new OrderedKeyNameDto { Id = Guid.NewGuid() }
    };

    [Fact]
    public async Task A_plan_opens_is_submitted_and_approved_once_its_dates_are_reached()
    {
        var now = DateTime.Now;
        // OpenDate and AsmCloseDate lie in the past, RepCloseDate in the future.
        var plan = new CyclePlanDto { OpenDate = now.AddDays(-1), RepCloseDate = now.AddDays(1), AsmCloseDate = now.AddDays(-1) };

        // Open holds once OpenDate has passed, Submit is false while RepCloseDate is ahead, and
        // Approve holds once AsmCloseDate has passed.
        Assert.True(await new OpenCondition().EvalAsync(Process(plan), null));
        Assert.False(await new SubmitCondition().EvalAsync(Process(plan), null));
        Assert.True(await new ApproveCondition().EvalAsync(Process(plan), null));
        // Moving OpenDate into the future turns Open false.
        plan.OpenDate = now.AddDays(1);
        Assert.False(await new OpenCondition().EvalAsync(Process(plan), null));
    }

    [Fact]
    public void Capacity_is_the_call_rate_times_the_working_days_and_the_use_is_the_planned_frequencies()
    {
        // One item proposes 3 over a current 2; the other has only a current 2.
        var plan = new CyclePlanDto { Id = Guid.NewGuid(), Items = [Item(PlanItemStatus.New, 2, 3), Item(PlanItemStatus.New, 2)] };
        var service = Fake.Of<ICyclePlanService>(
            ("SearchCyclePlans", _ => new PagedDataDto<CyclePlanDto>([plan], 1)),
            ("GetCallCapacity", _ => new CallCapacityInfoDto { NoOfWorkingDays = 21, CallRates = [new CallRateDto { Rate = 2.45m }] }));

        var capacity = new TGCapacityProvider { CyclePlanService = service }.GetCapacity(Guid.NewGuid(), Guid.NewGuid());

        // Used takes the proposed frequency, else the current: 3 + 2 = 5. Total is rate times
        // working days, 2.45 × 21 = 51.45, cut to 51.
        Assert.Equal((5, 51), (capacity.CurrentlyUsed, capacity.Total));
        // With no plan found both figures are zero.
        var none = new TGCapacityProvider { CyclePlanService = Fake.Of<ICyclePlanService>(("SearchCyclePlans", _ => new PagedDataDto<CyclePlanDto>([], 0))) };
        Assert.Equal((0, 0), (none.GetCapacity(Guid.Empty, Guid.Empty).CurrentlyUsed, none.GetCapacity(Guid.Empty, Guid.Empty).Total));
    }

    [Fact]
    public async Task The_manager_edit_sends_each_item_status_to_its_own_item_action_and_fails_when_one_fails()
    {
        var ops = new List<string>();
        // The fake records each action name and fails only mreject.
        var service = Fake.Of<ICyclePlanService>(("PerformItemAction", a =>
        {
            ops.Add((string)a[0]);
            return (string)a[0] == "mreject" ? new OperationResultDto<IList<CyclePlanItemDto>>("rejected") : new OperationResultDto<IList<CyclePlanItemDto>>();
        }));
        // Two items are Approved, yet only one mapprove is expected, so items go to their action
        // grouped by status, one call per status.
        var plan = new CyclePlanDto { Items = [Item(PlanItemStatus.Approved), Item(PlanItemStatus.New), Item(PlanItemStatus.Removed), Item(PlanItemStatus.Approved)] };

        var ok = await new EditForManAction { CyclePlanService = service }.ExecuteAsync(Process(plan));
        Assert.Equal(ResultState.OK, ok.State);
        // Approved, New and Removed map to mapprove, mcreate and mremove.
        Assert.Equal(["mapprove", "mcreate", "mremove"], ops);

        plan.Items = [Item(PlanItemStatus.Approved), Item(PlanItemStatus.Rejected)];
        // A Rejected item goes to mreject, whose failure fails the whole action.
        Assert.Equal(ResultState.Failed, (await new EditForManAction { CyclePlanService = service }.ExecuteAsync(Process(plan))).State);
        plan.Items = [Item(PlanItemStatus.Unknown)];
        // Unknown has no item action and throws.
        await Assert.ThrowsAsync<NotSupportedException>(() => new EditForManAction { CyclePlanService = service }.ExecuteAsync(Process(plan)));
    }

    [Fact]
    public async Task The_manager_edit_leaves_the_plan_with_the_items_the_item_actions_saved()
    {
        // mapprove and mcreate each return one saved item; mremove returns an empty list.
        var saved = new Dictionary<string, CyclePlanItemDto> { ["mapprove"] = Item(PlanItemStatus.Updated), ["mcreate"] = Item(PlanItemStatus.Updated) };
        var service = Fake.Of<ICyclePlanService>(("PerformItemAction", a => saved.TryGetValue((string)a[0], out var i)
            ? new OperationResultDto<IList<CyclePlanItemDto>>([i]) : new OperationResultDto<IList<CyclePlanItemDto>>(new List<CyclePlanItemDto>())));
        var process = Process(new CyclePlanDto { Items = [Item(PlanItemStatus.Approved), Item(PlanItemStatus.New), Item(PlanItemStatus.Removed)] });

        await new EditForManAction { CyclePlanService = service }.ExecuteAsync(process);

        // The plan's items become the saved items of all calls joined together, so the removed
        // item disappears.
        Assert.Equal([saved["mapprove"], saved["mcreate"]], process.CyclePlan.Items);
    }

    [Fact]
    public async Task Finalizing_approves_all_items_and_stores_the_proposed_or_else_the_current_rating()
    {
        var plan = new CyclePlanDto { Id = Guid.NewGuid() };
        // a has both ratings, b only a current one.
        var a = Item(PlanItemStatus.Updated); a.CurrentRating = "B"; a.ProposedRating = "A";
        var b = Item(PlanItemStatus.Updated); b.CurrentRating = "C";
        var approved = new List<CyclePlanItemDto> { Item(PlanItemStatus.Approved) };
        var result = new OperationResultDto<IList<CyclePlanItemDto>>(approved);
        var saved = new List<DFItemValueDto>();
        // GetPlan supplies the items to rate, and every PerformItemAction returns the same result
        // object.
        var action = new FinalizeAction
        {
            CyclePlanService = Fake.Of<ICyclePlanService>(("GetPlan", _ => new CyclePlanDto { Id = plan.Id, Items = [a, b] }), ("PerformItemAction", _ => result)),
            MaintainDynamicValues = Fake.Of<IMaintainDynamicValuesService>(("SaveValue", x => { saved.Add((DFItemValueDto)x[0]); return null; }))
        };
        var process = Process(plan);

        await action.ExecuteAsync(process);

        // a stores its proposed A, b falls back to its current C, each linked to its target id.
        Assert.Equal(["A", "C"], saved.Select(x => x.Value));
        Assert.Equal([a.Target.Id, b.Target.Id], saved.Select(x => x.RelatedObject));
        // The plan ends with the list the approve call returned, as the same instance.
        Assert.Same(approved, process.CyclePlan.Items);
        // The fake returns this same object, so marking it failed makes the next run throw.
        result.Result = OperationResultDto.OpResult.Fail;
        await Assert.ThrowsAsync<StateMachineException>(() => action.ExecuteAsync(Process(plan)));
    }

    [Fact]
    public void Audit_records_carry_values_for_new_and_updated_items_and_only_the_id_for_removed_ones()
    {
        var plan = Guid.NewGuid();
        // Both items have current 2 and proposed 4, so only the status explains what each record
        // keeps.
        var updated = Item(PlanItemStatus.Updated, 2, 4);
        var removed = Item(PlanItemStatus.Removed, 2, 4);

        var u = updated.CreateCPAuditItemDto(plan);
        var n = Item(PlanItemStatus.New, 3, 9).CreateCPAuditItemDto(plan);
        var r = removed.CreateCPAuditItemDto(plan);

        // An updated item carries its id, both frequencies and its target id.
        Assert.Equal<(Guid?, decimal?, decimal?, Guid?)>((updated.Id, 2m, 4m, updated.Target.Id), (u.Id, u.CurrentFreq, u.ProposedFreq, u.TargetId));
        // A new item carries its current frequency, but its proposed 9 is not kept.
        Assert.Equal<(decimal?, decimal?)>((3m, null), (n.CurrentFreq, n.ProposedFreq));
        // A removed item keeps only its id and the plan id, with no target.
        Assert.Equal<(Guid?, Guid, Guid?)>((removed.Id, plan, null), (r.Id, r.PlanId, r.TargetId));
    }
}

public class CyclePlanActionTests
{
    /// <summary>
    /// xUnit creates a new instance per test, so this registers the CPSTATE status lookup before
    /// every test in the class.
    /// </summary>
    public CyclePlanActionTests() =>
        TestLocator.Register(new Dalnetix.CyclePlan.Contract.ET.CyclePlanStatus { Cache = new DictCache(), DataAdapter = new ListGroupAdapter<Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>() { GroupKey = "CPSTATE" } });

    [Fact]
    public void A_plan_action_runs_its_transition_and_a_failed_step_gives_its_messages()
    {
        var plan = new CyclePlanDto { Id = Guid.NewGuid() };
        // The transition fake copies this variable into the process result each time it runs, so
        // reassigning it changes what later calls see.
        IActionResult outcome = AbstractAction.Done(plan);
        // GetValidTransitionsAsync offers only submit, ExecuteTransitionAsync sets the process
        // result to outcome, and the process factory builds a CyclePlanProcess from its first and
        // fourth arguments.
        var service = new Dalnetix.CyclePlan.CyclePlanService
        {
            StateMachine = Fake.Of<IStateMachine>(
                ("GetValidTransitionsAsync", _ => Task.FromResult<IList<ITransition>>([Fake.Of<ITransition>(("get_Id", _ => "submit"))])),
                ("ExecuteTransitionAsync", a => { ((IProcess)a[1]).CurrentActionResult = outcome; return Task.CompletedTask; })),
            ModelPersistence = Fake.Of<IStateModelPersistenceSupport>(("GetPersisted", _ => Fake.Of<IStateModel>())),
            ProcessFactory = Fake.Of<IProcessFactory>(("CreateProcess", a => new CyclePlanProcess { CyclePlan = (CyclePlanDto)a[0], Previous = (CyclePlanPeriodDto)a[3] }))
        };

        // A Done result gives OK, with the valid transitions listed as available actions.
        var ok = service.PerformAction("submit", plan);
        Assert.Equal(OperationResultDto.OpResult.OK, ok.Result);
        Assert.Equal(["submit"], ok.Data.AvailableActions.Select(x => x.Id));

        outcome = AbstractAction.Fail("too many visits");
        var failed = service.PerformAction("submit", plan);
        // A Fail result becomes a failed operation carrying its message.
        Assert.Equal((OperationResultDto.OpResult.Fail, "too many visits"), (failed.Result, failed.ErrorMessages.Single()));
        // approve is not among the valid transitions, so the call fails.
        Assert.True(service.PerformAction("approve", plan).IsFailed());
    }
}

public class CyclePlanItemRulesTests
{
    [Fact]
    public void Item_actions_must_fit_the_stored_item_status()
    {
        // Makes a status type with a fresh id and the given key.
        DramerexTypeDto Status(string key) => new() { Id = Guid.NewGuid(), Key = key };
        DramerexTypeDto approved = Status("APPROVED"), requires = Status("REQUIRES_APPROVAL"), auto = Status("AUTO_APPROVED"), rejected = Status("REJECTED");
        // Registers these four statuses as the item status list.
        TestLocator.Register(new Dalnetix.CyclePlan.Contract.ET.CyclePlanItemStatus { Cache = new DictCache(), DataAdapter = new ListAdapter<DramerexTypeDto>(approved, requires, auto, rejected) });
        Dalnetix.CyclePlan.Domain.UserCyclePlanItem Stored(DramerexTypeDto s) => new() { Id = Guid.NewGuid(), Status = new Dalnetix.Common.Domain.DramerexType(s.Id) };
        // The stored items are approved, awaiting approval and rejected, and the DAO's Find
        // returns them for any plan.
        var items = new[] { Stored(approved), Stored(requires), Stored(rejected) };
        var helper = new Dalnetix.CyclePlan.Helper.CyclePlanHelper
        {
            UserCyclePlanDao = Fake.Of<Dalnetix.CyclePlan.Dao.Contract.IUserCyclePlanDao>(("Find", _ => new Dalnetix.CyclePlan.Domain.UserCyclePlan { Items = items })),
            SecurityService = Fake.Of<Dalnetix.Security.Service.Contract.ISecurityService>(("get_CurrentUser", _ => new Dalnetix.Security.Service.Contract.DTO.UserDto())),
            OrgStructureService = Fake.Of<Dalnetix.OrgStructure.Service.Contract.IManageOrgStructureService>()
        };
        void Check(Dalnetix.CyclePlan.Helper.ItemAction action, params CyclePlanItemDto[] dtos) => helper.CheckItemStatus(action, Guid.NewGuid(), dtos);
        // Turns a stored item into a DTO holding just its id, so the check must rely on the stored
        // status.
        CyclePlanItemDto Of(Dalnetix.CyclePlan.Domain.UserCyclePlanItem i) => new() { Id = i.Id };

        // Edit is allowed on an item with status REQUIRES_APPROVAL.
        Check(Dalnetix.CyclePlan.Helper.ItemAction.Edit, Of(items[1]));
        // Approve is allowed on both approved and awaiting items.
        Check(Dalnetix.CyclePlan.Helper.ItemAction.Approve, Of(items[0]), Of(items[1]));
        // Create is allowed for an item with no id and no status.
        Check(Dalnetix.CyclePlan.Helper.ItemAction.Create, new CyclePlanItemDto());
        // Edit on an approved item throws.
        Assert.Throws<StateMachineException>(() => { Check(Dalnetix.CyclePlan.Helper.ItemAction.Edit, Of(items[0])); });
        // Reject on an already rejected item throws.
        Assert.Throws<StateMachineException>(() => { Check(Dalnetix.CyclePlan.Helper.ItemAction.Reject, Of(items[2])); });
        // Edit needs an existing item; one without an id throws.
        Assert.Throws<StateMachineException>(() => { Check(Dalnetix.CyclePlan.Helper.ItemAction.Edit, new CyclePlanItemDto()); });
        // Create with an AUTO_APPROVED status throws.
        Assert.Throws<StateMachineException>(() => { Check(Dalnetix.CyclePlan.Helper.ItemAction.Create, new CyclePlanItemDto { Status = auto }); });
    }
}
