/*
 * Works out which employees may move an e-form of a given type, state and owner to a different
 * state, so they can be notified. Eval validates the context and returns cached results when
 * present. Otherwise it checks every current employee: it builds a temporary form, opens that
 * employee's user scope, and asks the state machine helper for the actions available. Employees
 * with at least one real state-changing action are stored as a single info on the context, which
 * is then cached under a key built from type, state and owner. FindAllRolesUsedInFSM separately
 * walks every transition condition to collect the role ids it uses.
 */
using PRIVONOR.Eforms.Contract;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Statemachine;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using System.Linq;
using System.Linq.Expressions;
using Welvolor.StateMachine;

namespace PRIVONOR.Eforms.Security;

public class EFormsNotificationRightsStrategy : DataOwnerEvaluationStrategy
{
    /// <summary>
    /// Pairs a set of role ids with a state id; the list of users always starts empty.
    /// </summary>
    private class StateRoles
    {
        public StateRoles(List<Guid> roles, string state)
        {
            RoleIds = roles;
            StateId = state;
            Users = [];
        }

        public List<Guid> RoleIds { get; set; }

        public string StateId { get; set; }

        public List<Guid> Users { get; set; }
    }

    /// <summary>
    /// Shows the call order: build the context with owner, type and state, evaluate it through the
    /// security service, then read Users from the first info, which Eval fills with exactly one
    /// entry.
    /// </summary>
    public async Task PrikladUzitiSmazat()
    {
        var currentUserId = Guid.NewGuid(); //uid pro action na kterem a jsou fsm pravidla nadefinovany (S7 + type)
        var ownerId =  Guid.NewGuid();//takova vlastnost formulare  u ktereho hledam uzivatele  (ownerId)
        var state = Guid.NewGuid(); //hledam stav S7 pro formular.   Formular ma 3 vlastnoti (StateId, TypeId, OwnerId)

        var securityCtx = DataOwnersEvaluationContext.EformsNotificationRights().WithOwner(ownerId); //vnitrne bude uvazovana vlastnost ownerId
        securityCtx.WithType(currentUserId).WithState(state); //currentUserId  bude testovano jen v FSM, vnitrne je definovany jako Type
        await _securityService.EvaluateDataOwners(securityCtx).ConfigureAwait(false);

        foreach (var userId in securityCtx.Infos.First().Users)
        {
            Console.WriteLine("Tomuto uzivateli posilam email " + userId);
        }
    }

    public EFormsNotificationRightsStrategy(IUserDao userDao, MachineHelper machineHelper, ISecurityService securityService, IDataOwnerCacheDao dataOwnerCacheDao, IDataOwnerDao dataOwnerDao, ICacheService cacheService,
        IManageOrgStructureService manageOrgStructureService, IUserScopeFactory userScopeFactory)
    {
        _userDao = userDao;
        _machineHelper = machineHelper;
        _securityService = securityService;
        _dataOwnerCacheDao = dataOwnerCacheDao;
        _dataOwnerDao = dataOwnerDao;
        this._manageOrgStructureService = manageOrgStructureService;
        _userScopeFactory = userScopeFactory;
        // Name is taken from EformsNotificationRights.
        Name = DataOwnersEvaluationContext.EformsNotificationRights().ResourceName;
        _cacheService = cacheService;
    }

    protected IDataOwnerCacheDao _dataOwnerCacheDao; //dataOwnerCacheDao
    protected IDataOwnerDao _dataOwnerDao; //dataOwnerDao
    protected IUserDao _userDao; //userDao
    protected ISecurityService? _securityService;
    protected MachineHelper? _machineHelper;
    private readonly ICacheService? _cacheService;
    private readonly IManageOrgStructureService _manageOrgStructureService;
    private readonly IUserScopeFactory _userScopeFactory;


    public override async Task<bool> Eval(DataOwnersEvaluationContext ctx)
    {
        // Only ResourceName and Type are checked here, but Owner and State are read with their
        // values later, so callers must set all of them.
        if (!Validate(ctx))
            throw new ArgumentException("Invalid data owners evaluation context");

        // On a cache hit, ctx.Infos is replaced by clones of the cached infos and the employee
        // scan is skipped entirely.
        if (CheckCache(ctx))
            return true;
        // Employees are searched as of the current moment.
        var orgFilter = new OrgSearchFilterDto()
        {
            Date = DateTime.Now
        };
        var allEmpl = _manageOrgStructureService.FindEmployees(orgFilter);
        List<Guid> resusers = [];
        //ctx.Type predstavuje actionId
        foreach (var emp in allEmpl)
        {
            var owner = ctx.Owner!.Value;
            

            // The FormDto gets a fresh Id and carries only the state, type and owner being asked
            // about.
            var user = _securityService!.GetUser(emp.UserId);
            //EF jako objekt, pro kery chci zkoumat moznoti spusteni action Type na S7 State
            //nebude instanci FormDomain, ale instanci FormDto (objeknáce data)
            FormDto form = new()
            {
                Id = Guid.NewGuid(),
                StateId = ctx.State,
                TypeId = ctx.Type!.Value,
                OwnerId = owner,
            };

            //pouzivam scope uzivatele!
            BaseUserScopeFactory.Factory = _userScopeFactory;
            // The employee's scope must be active before actions are queried so the state machine
            // evaluates rights for that user; the using disposes it at the end of each iteration.
            using var _ = BaseUserScopeFactory.Factory.CreateScope(user);
            var actions = await _machineHelper!.GetAvailableActionsAsync(form, true, true).ConfigureAwait(false);
            // Counts only non-virtual actions whose target differs from their source; for example,
            // S7 to S7 is ignored and S7 to S8 counts. A missing From is compared as an empty
            // string.
            if (actions.Where(x => !x.IsVirtual && x.To?.Id != (x.From?.Id ?? string.Empty)).ToList().Any())
            {
                resusers.Add(emp.UserId);
            }
        }
        // Infos is reset so the result holds one entry watching Guid.Empty, with the state, type
        // and collected users.
        ctx.Infos = [];
        var info = DataOwnerInfo.Watching(Guid.Empty)
            .WithState(ctx.State!.Value)
            .WithUsers(resusers)
            .WithType(ctx.Type!.Value);
        ctx.Infos.Add(info);

        // The whole context is cached, including Infos; CheckCache clones each info before handing
        // it back.
        WriteThroughtCache(ctx);

        return true;
    }

    private bool WriteThroughtCache(DataOwnersEvaluationContext ctx)
    {
        var key = GetCacheKey(ctx);
        _cacheService!.Add(ctx, key);
        return true;
    }

    private bool Validate(DataOwnersEvaluationContext ctx)
    {
        if (ctx == null || string.IsNullOrEmpty(ctx.ResourceName) || ctx.Type is null)
            return false;
        return true;
    }

    private bool CheckCache(DataOwnersEvaluationContext ctx)
    {
        var key = GetCacheKey(ctx);
        var cached = _cacheService!.Get<DataOwnersEvaluationContext>(key);
        if (cached != null)
        {
            ctx.Infos = cached.Infos.Select(x => x.Clone()).ToList();
            return true;
        }
        return false;
    }

    private string GetCacheKey(DataOwnersEvaluationContext ctx)
    {
        // Concatenates the three Guid strings, each 36 characters by default, so type A, state B
        // and owner C give "DO_" followed by ABC; the same triple always maps to the same entry.
        var source = ctx.Type!.Value.ToString() + ctx.State!.Value.ToString() + ctx.Owner!.Value.ToString();
        return $"DO_{source}";
    }

    /// <summary>
    /// Flattens a condition tree into distinct role ids, using the set to drop duplicates.
    /// </summary>
    private static List<Guid> GetAllRoleIds(ICondition condition)
    {
        var roleIds = new HashSet<Guid>();
        CollectRoleIds(condition, roleIds);
        return roleIds.ToList();
    }

    private static void CollectRoleIds(ICondition condition, HashSet<Guid> roleIds)
    {
        if (condition is null)
            return;

        // A state-shift right condition is a leaf: its roles are added and recursion stops there.
        // Composite conditions recurse into their children, and any other condition type
        // contributes nothing.
        if (condition is StateShiftRightCondition sscond)
        {
            foreach (var id in sscond.GetRoleIds())
            {
                roleIds.Add(id);
            }

            return;
        }

        if (condition is CompositeCondition compositeCond)
        {
            foreach (var subCondition in compositeCond.Conditions)
            {
                CollectRoleIds(subCondition, roleIds);
            }
        }
    }

    /// <summary>
    /// Returns the union of role ids across all transitions of the machine; the set keeps each id
    /// once.
    /// </summary>
    public List<Guid> FindAllRolesUsedInFSM()
    {
        var roleIds = new HashSet<Guid>();
        var tras = _machineHelper!.GetAllTransition();
        foreach (var tra in tras)
        {
            var rids = GetAllRoleIds(tra.Condition);
            foreach (var id in rids)
            {
                if (roleIds.Contains(id) == false)
                {
                    roleIds.Add(id);
                }
            }
        }

        return roleIds.ToList();
    }
}
