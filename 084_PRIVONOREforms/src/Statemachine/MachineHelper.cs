/*
 * Moves forms through the persisted state model and lists what that model allows.
 * PerformActionAsync builds a FormProcess from a FormDto and runs the transition matching an
 * action id. It then calls GetAvailableActionsAsync to refresh the form's action list and
 * publishes an ObjectChangedMessage keyed by a cache prefix and the form id.
 * GetAvailableActionsAsync, GetAvailableStates and GetAllTransition read the same model to list
 * valid transitions, states and all transitions. Every method reaches the model through
 * StateModel, which is looked up again on each access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Core.Messaging;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.ET;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.ET;
using Dalnetix.StateMachine.Helper;
using Serilog;

using Welvolor.StateMachine;
using Spring.Util;
using State = Welvolor.StateMachine.State;

namespace PRIVONOR.Eforms.Statemachine;

public class MachineHelper
{
    private static readonly ILogger Log = Serilog.Log.ForContext<MachineHelper>();

    public IMessageBusManager MessageBusManager { get; set; }

    public IDalnetixStateMachine StateMachine { get; set; }
    public ICacheService CacheService { get; set; }
    public IStateModelPersistenceSupport ModelPersistence { get; set; }
    public LocalizationHelper LocalizationHelper { get; set; }
    public ProcessFactory ProcessFactory { get; set; }
    public bool TemplateSelectionEnabled { get; set; }
    /// <summary>
    /// Not cached: each read calls GetPersisted with the ContractStates group key, so a method that
    /// reads StateModel several times does several lookups.
    /// </summary>
    public IStateModel StateModel => ModelPersistence.GetPersisted(ContractStates.ET.GroupKey);

    ISecurityService SecurityService { get; set; }

    /// <summary>
    /// The constructor always overwrites this default with its cacheregion argument.
    /// </summary>
    public string CacheRegionName { get; set; } =
        "MachineHelper_";

    public MachineHelper(IMessageBusManager messageBusManager, IDalnetixStateMachine dalnetixStateMachine,
        ICacheService cacheService, IStateModelPersistenceSupport stateModel, ProcessFactory processFactory,
        string cacheregion, LocalizationHelper localizationHelper, bool templateSelectionEnabled,
        ISecurityService securityService)
    {
        MessageBusManager = messageBusManager;
        StateMachine = dalnetixStateMachine;
        CacheService = cacheService;
        ModelPersistence = stateModel;
        ProcessFactory = processFactory;
        CacheRegionName = cacheregion;
        LocalizationHelper = localizationHelper;
        TemplateSelectionEnabled = templateSelectionEnabled;
        SecurityService = securityService;
    }
    public async ValueTask<PerformActionResult> PerformActionAsync(FormDto dto, string actionId,
        List<string> confirmationkey = null, Guid? templateid = null, IList<SignatureDto> signatures = null, string note = null, string cacheprefix = "EFD_",
        Dictionary<string, object> confiramtionkeysdata = null, CancellationToken ct = default)
    {

        // A null dto is reported under the argument name contract, and a null actionId under
        // action.
        AssertUtils.ArgumentNotNull(dto, "contract");
        AssertUtils.ArgumentNotNull(actionId, "action");

        var process = ProcessFactory.CreateProcess(dto, confirmationkey, StateModel);
        process.AddConfirmationKeysData(confiramtionkeysdata);
        process.SelectedTemplateId = templateid;
        process.Note = note;

        process.SelectTemplate = TemplateSelectionEnabled;
        // add signatures if there are some
        if (signatures != null)
        {
            // If there is no order set, we will use their index in the list
            for (var i = 0; i < signatures.Count; i++)
            {
                // Signatures without an Order take their list index, and the caller's objects are
                // changed. For example, orders null, 5, null become 0, 5, 2 and then sort to 0, 2,
                // 5.
                var sg = signatures[i];
                if (sg.Order == null) sg.Order = i;
            }
            signatures = signatures.OrderBy(x => x.Order).ToList();

            // Just to be sure - if there are some signatures in the process, we will not delete them
            process.Signatures ??= new List<AttachmentDto>();

            for (int i = 0; i < signatures.Count; i++)
            {
                var sg = signatures[i];
                // Each signature becomes an attachment with an empty id, named by its key, added
                // after any signatures the process already holds.
                process.Signatures.Add(new AttachmentDto() { Data = sg.Data, Id = Guid.Empty, Name = sg.Key });
            }
        }

        var transition =
            await StateMachine.GetValidTransition(StateModel, process, null, actionId: actionId, ct: ct).ConfigureAwait(false);

        var result = new PerformActionResult();
        try
        {
            await StateMachine.ExecuteTransitionAsync(transition, process, ct).ConfigureAwait(false);
            // ActionResult is set only when the transition runs without throwing. Process is
            // assigned in the finally block either way.
            result.ActionResult = process.GetActionResultDto<FormDto>();
        }
        finally
        {
            result.Process = process;
        }        

        // Actions are computed again after the transition, so the returned form lists the actions
        // of its new state.
        var actions = await GetAvailableActionsAsync(process.Form, true, ct: ct).ConfigureAwait(false);
        if (actions != null) process.Form.AvailableActions = actions.ToList();

        // The change message is sent only when the resulting form has a non-empty id, and only
        // once the surrounding transaction completes. Its key uses the id of the dto passed in.
        if (result.ActionResult.Data.Id != Guid.Empty)
        {
            MessageBusManager.Bus.PublishWhenTransactionCompletes(new ObjectChangedMessage
            {
                CacheKey = cacheprefix + dto.Id
            });
        }

        return result;
    }

    /// <summary>
    /// Returns null for a null dto. Otherwise returns the transitions valid for the form, localized
    /// and sorted by Order.
    /// </summary>
    public async ValueTask<IList<ActionDto>> GetAvailableActionsAsync(FormDto dto, bool modelStateIsValid = true, bool? evaluatingRights = null, CancellationToken ct = default)
    {
        if (dto == null) return null;
        // A new form (empty id and no state) gets the initial state's description as its state
        // name, while StateId stays null.
        if (dto.Id == Guid.Empty && dto.StateId == null)
        {
            var initial = StateModel.InitialState;
            dto.StateId = null;
            dto.StateName = initial.Description;
        }

        var process = ProcessFactory.CreateProcess(dto, null, StateModel, false, modelStateIsValid, evaluatingRights);

        IList<ITransition> trns = new List<ITransition>();
        try
        {
            // A StateModelException is logged and swallowed, which leaves trns empty, so the
            // method returns an empty list instead of failing.
            trns = await StateMachine.GetValidTransitionsAsync(StateModel, process, null, ct:ct).ConfigureAwait(false);
        }
        catch (StateModelException e)
        {
            // log that there has been an error finding valid transitions
            Log.Error(e, "Unable to find valid transitions");
        }


         return LocalizationHelper.Localize(trns).OrderBy(x => x.Order).ToList();
    }

    public IList<StateDto> GetAvailableStates(bool evalrights = false)
    {
        IEnumerable<IState> lst;
        if (evalrights)
        {
            var lld = new List<State>();
            // With evalrights, the candidates are the From states of self-transitions described as
            // WinClient.Contracts.View.
            var l = StateModel.Transitions.Where(x => x.From.Id == x.To.Id && x.Description.Equals("WinClient.Contracts.View")).Select(x => x.From).ToList();
            var uroles = SecurityService.GetUserRoles(SecurityService.CurrentUser.Login);
            foreach (IState s in l)
            {
                var ss = (State) s;
                // A state is kept if any role listed in StateRights for its id matches one of the
                // current user's roles. Guid.Parse throws if a state id is not a GUID.
                if (StateRights.ET[Guid.Parse(ss.Id)].Any(x => uroles.Any(r=> r.Id.Equals(x.RoleId))))
                {
                    lld.Add(ss);
                }
            }

            lst = lld;
        }
        else lst = StateModel.States.Where(x => x.Id != "__START__");
        return lst.Select(x => new StateDto { Id = x.Id, Name = x.Description }).ToList();
    }

    public IList<DalnetixTransition> GetAllTransition(bool includevirtual = false)
    {
        // The cast throws if any transition in the model is not a DalnetixTransition.
        var l = StateModel.Transitions.Cast<DalnetixTransition>().ToList();
        if (!includevirtual)
        {
            // Self-loops (From equals To) are dropped unless includevirtual is true.
            l = l.Where(x => x.From.Id != x.To.Id).ToList();
        }

        return l;
    }
}
