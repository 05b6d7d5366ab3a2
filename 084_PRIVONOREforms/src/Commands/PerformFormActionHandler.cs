/*
 * Runs a state-machine action on a form for a command. ExecuteCommandAsync takes the form from the
 * command or loads it by Id, and normalises its date values. It then appends any single signature
 * and calls ImPerformAction. For an unsaved form, ImPerformAction first runs the "__SAVE__" action
 * when the requested action is the configured default first action. The state-machine outcome is
 * copied into the result, with templates only for Failed or Valid. A form that cannot be found
 * yields a Failed result with a NOTFOUND action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.Dto;
using Welvolor.StateMachine;
using PRIVONOR.Core.Command;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Statemachine;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Serilog;
using PRIVONOR.Eforms.Contract.Commands;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Server;
using Spring.Transaction.Interceptor;

namespace PRIVONOR.Eforms.Commands;

public class PerformFormActionHandler: ICommandHandler<PerformFormActionCommand, PerformFormActionCommandResult>
{
    readonly MachineHelper _machineHelper;
    readonly IEformService _eformService;

    public PerformFormActionHandler(MachineHelper helper, IEformService eformService)
    {
        _machineHelper = helper;
        _eformService = eformService;
    }
    
    /// <summary>
    /// Virtual so the Spring transaction attribute can be applied through a proxy.
    /// </summary>
    [Transaction]
    public virtual async Task<PerformFormActionCommandResult> ExecuteCommandAsync(PerformFormActionCommand command, CancellationToken ct = default(CancellationToken))
    {
        var dto = command.Form;
        // A form on the command takes precedence. Id is used only when Form is null, and if both
        // are null dto stays null and the not-found branch runs.
        if (dto == null)
        {
            if (command.Id != null)
            {
                dto = _eformService.GetForm(command.Id.Value, false, false, true);
            }
        }
        // populateCF changes the form's date values in place and passes null through unchanged.
        dto = populateCF(dto);
        var actionid = command.ActionId;
        PerformFormActionCommandResult res = new PerformFormActionCommandResult();
        if (dto != null)
        {
            // A single Signature is added to the Signatures list with order 0 and an empty key, so
            // the state machine receives both together.
            if (command.Signature != null)
            {
                command.Signatures.Add(new SignatureDto()
                {
                    Order = 0,
                    Data = command.Signature,
                    Key = string.Empty
                });
            }
            var pr = await ImPerformAction(command, dto, actionid, ct).ConfigureAwait(false);
            // Templates are returned only for success or error, not when a user action is
            // required.
            if (pr.ActionResult.Result == StateMachineActionResult.Failed || pr.ActionResult.Result == StateMachineActionResult.Valid)
            {
                res.Templates = pr.Process.Templates;
            }

            res.Id = pr.ActionResult.Id;
            res.Result = pr.ActionResult.Result;
            res.Actions = pr.ActionResult.Actions;
            res.Messages = pr.ActionResult.Messages;
        }
        else
        {
            // Not-found result: empty id, Failed, a fixed message and one NOTFOUND action with an
            // empty id.
            res.Id =  Guid.Empty;
            res.Result = StateMachineActionResult.Failed;
            res.Actions = new List<UserAction>();
            res.Messages = new List<string>(){"Nenalezeno."};
            res.Actions.Add(new UserAction("NOTFOUND", Guid.Empty));
        }

        return res;
    }

    private async ValueTask<PerformActionResult> ImPerformAction(PerformFormActionCommand command, FormDto dto, string actionid, CancellationToken ct = default(CancellationToken))
    {
        // Save as first transition is not defined in Stetemachine - we need create in first time
        if (actionid != null && actionid != "__SAVE__")
        {
            // Here actionid must be a Guid string, since new Guid throws FormatException for any
            // other text.
            var acId = new Guid(actionid);
            // A fresh random Guid matches no real action id, so the save step below is skipped
            // when no default first action is configured.
            var defAction = Guid.NewGuid();
            
            // The type-specific DefaultFirstAction takes precedence over the module-wide one.
            var type= _eformService.GetModuleSettings(dto.TypeId);
            var settings= _eformService.GetModuleSettings();
            
            if (type?.UiSettings?.DefaultFirstAction != null)
            {
                var action = type.UiSettings.DefaultFirstAction;

                defAction = new Guid(action.Id);
            }
            else if (settings.DefaultFirstAction != null)
            {
                defAction = new Guid(settings.DefaultFirstAction.Id);
            }
            
            // Example: a new form (Id empty) with actionid equal to the default first action is
            // first saved with "__SAVE__", and the requested action then runs on the saved form.
            if (acId == defAction && dto.Id == Guid.Empty)
            {
                // First throws InvalidOperationException when no available action has the code
                // "__SAVE__".
                var saveAction = (await _machineHelper.GetAvailableActionsAsync(dto, true, null, ct).ConfigureAwait(false)).First(x => x.Code == "__SAVE__");
                // The single ConfirmationKey comes first, followed by any keys in
                // ConfirmationKeys.
                List<string> confirmationKeys = new List<string>();
                if (!string.IsNullOrEmpty(command.ConfirmationKey))
                    confirmationKeys.Add(command.ConfirmationKey);
                if (command.ConfirmationKeys != null)
                    confirmationKeys.AddRange(command.ConfirmationKeys);

                var savePr = await _machineHelper.PerformActionAsync(dto, saveAction.Code, confirmationKeys, command.SelectedTemplateId,
                    command.Signatures, command.Note, "EFD_", null, ct).ConfigureAwait(false);
                // Anything but success means the form was not created, so that result is
                // returned and the requested action is not attempted.
                if (savePr.ActionResult.Result != StateMachineActionResult.Valid)
                {
                    return savePr;
                }

                // The saved form, as returned by the state machine, replaces dto so that the
                // requested action runs against it.
                dto = savePr.ActionResult.Data;
            }
        }

        List<string> confirmationKeys2 = new List<string>();
        if (!string.IsNullOrEmpty(command.ConfirmationKey))
            confirmationKeys2.Add(command.ConfirmationKey);
        if (command.ConfirmationKeys != null)
            confirmationKeys2.AddRange(command.ConfirmationKeys);

        // A null or "__SAVE__" actionid reaches this call directly, without the
        // default-first-action check.
        return await _machineHelper.PerformActionAsync(dto, actionid, confirmationKeys2, command.SelectedTemplateId,
            command.Signatures, command.Note, null, command.ConfirmationKeysData, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Rewrites each "date" or "datetime" value in place as a UTC string in "yyyy-MM-dd HH:mm" form
    /// (invariant culture). Other value types are left untouched.
    /// </summary>
    private FormDto populateCF(FormDto form)
    {
        if (form == null)
            return form;
        foreach (FormFieldValueDto val in form.Values)
        {
            string ddate="";
            string valType = val.Type;
            switch (valType)
            {
                case "date":
                case "datetime":
                    // When Value is null or empty, ddate stays "", so a null value becomes an
                    // empty string below.
                    if (!string.IsNullOrEmpty(val.Value))
                    {
                        var dt = DateTime.MinValue;
                        // The typed DateValue is preferred. Otherwise the text is parsed with
                        // Convert.ToDateTime, which uses the current culture and throws on text it
                        // cannot parse.
                        if (val.DateValue != null)
                        {
                            dt = val.DateValue.Value;
                        }
                        else
                        {
                            dt = Convert.ToDateTime(val.Value);
                        }
                        // A DateTime.MinValue result is written back as an empty string.
                        if (dt != DateTime.MinValue)
                        {
                            // Times of Unspecified kind are passed through ToUtcKind before the
                            // conversion to universal time.
                            if (dt.Kind == DateTimeKind.Unspecified)
                                    dt = dt.ToUtcKind();
                            ddate = dt.ToUniversalTime().ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            ddate = "";
                        }
                    }

                    if (val.Value != ddate)
                    {
                        val.Value = ddate;
                    }

                    break;
            }
        }
        return form;
    }

}
