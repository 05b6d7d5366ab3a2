/*
 * Copies a form into a new contract and runs the copy through a create action and then a save
 * action of the state machine. The copy is dated today, loses its number and state, and has its
 * ids cleared. Create picks the create action from the form type's configured default, then the
 * module-wide default, then the first available action, and stops early on messages or missing
 * data. Any messages end the clone as a failure; otherwise the result carries the saved form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.StateMachine;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Dto;

namespace PRIVONOR.Eforms.Statemachine;

public class CloneContractAction : DalnetixAction<FormProcess>
{
    private readonly IFormValueProcessorFactory _formValueProcessorFactory;
    private readonly MachineHelper _machineHelper;
    private readonly IEformService _eformService;

    public CloneContractAction(IFormValueProcessorFactory formValueProcessor,
        MachineHelper machineHelper, IEformService eformService)
    {
        _machineHelper = machineHelper;
        _formValueProcessorFactory = formValueProcessor;
        _eformService = eformService;
    }

    protected override async Task<IActionResult> InnerExecuteAsync(FormProcess context,
        CancellationToken ct = default)
    {
        var form = context.Form;

        var result = await this.CloneContract(form, ct).ConfigureAwait(false);
        return result;
    }

    public async Task<IActionResult> CloneContract(FormDto dto, CancellationToken ct)
    {
        var newdto = dto.TypedClone();
        newdto.Date = DateTime.Now.ToUtcKind().Date;
        // Identifiers are reset to Guid.Empty, including those of values, entries, attachments and
        // state notes, so no part of the copy keeps the source's ids.
        newdto.Id = Guid.Empty;
        newdto.StateId = null;
        newdto.Number = null;

        foreach (var entry in newdto.Values)
        {
            entry.ValueId = Guid.Empty;
        }

        foreach (var entry in newdto.Entries)
        {
            entry.Id = Guid.Empty;
        }

        // Attachments and state notes are checked for null, unlike Values and Entries.
        if (newdto.Attachments != null)
        {
            foreach (var attachment in newdto.Attachments)
            {
                attachment.Id = Guid.Empty;
            }
        }

        if (newdto.StateNotes != null)
        {
            foreach (var att in newdto.StateNotes)
            {
                att.Id = Guid.Empty;
            }
        }

        PerformActionResult actResult;

        var messages = new List<string>();

        actResult = await this.Create(newdto, ct).ConfigureAwait(false);

        if (actResult.ActionResult.Messages != null)
        {
            messages.AddRange(actResult.ActionResult.Messages);
        }

        if (messages.Count > 0)
        {
            return Fail(messages.ToArray());
        }

        return Done(actResult.ActionResult.Data);
    }

    private async Task<PerformActionResult> Create(FormDto form, CancellationToken ct = default)
    {
        var actions = await _machineHelper.GetAvailableActionsAsync(form, true, ct: ct).ConfigureAwait(false);

        var mSettings = _eformService.GetModuleSettings();
        string actionCode = null;
        // Only types configured for native are searched, and an empty default id falls through to
        // the next choice just like a missing one.
        var templateItem = mSettings.Types.Where(t => t.IsConfiguredForNative).FirstOrDefault(x => x.Id == form.TypeId);

        if (templateItem != null && templateItem.UiSettings.DefaultNewAction != null)
        {
            actionCode = templateItem.UiSettings.DefaultNewAction.Id;
        }

        if (string.IsNullOrEmpty(actionCode) && mSettings.DefaultNewAction != null)
        {
            actionCode = mSettings.DefaultNewAction.Id;
        }

        if (string.IsNullOrEmpty(actionCode))
        {
            // With no available actions, actionCode stays null and is still passed to
            // PerformActionAsync.
            actionCode = actions.FirstOrDefault()?.Id;
        }

        var actResult = await _machineHelper.PerformActionAsync(form, actionCode, ct: ct).ConfigureAwait(false);

        // A result with no messages but null data is returned as it is, and CloneContract then
        // completes with null data.
        if ((actResult.ActionResult.Messages != null && actResult.ActionResult.Messages.Any()) || actResult.ActionResult.Data == null)
        {
            return actResult;
        }

        form = actResult.ActionResult.Data;

        // Actions are fetched again for the created form, and First throws
        // InvalidOperationException if no __SAVE__ action is offered.
        var save = (await _machineHelper.GetAvailableActionsAsync(form, true, ct: ct).ConfigureAwait(false)).First(x => x.Code == "__SAVE__");

        return await _machineHelper.PerformActionAsync(form, save.Id, ct: ct).ConfigureAwait(false);
    }
}
