/*
 * Turns the process's current action result into an ActionResultDto for the caller. Composite
 * results are first flattened into a depth-first list of leaf results. A user-confirm result takes
 * precedence and ends the conversion. Otherwise every leaf adds its user inputs, user actions and
 * messages, and any Failed leaf makes the whole DTO Failed. TryGetCurrentActionResult reports a
 * missing result as false, and the conversion uses it to leave a Valid DTO that carries only the
 * data.
 */
namespace Dalnetix.StateMachine;

using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.StateMachine;
using Dalnetix.Core.Dto;

/// <summary>The process ext.</summary>
public static class ProcessExt
{
    #region Methods

    /// <summary>The get action result dto.</summary>
    /// <param name="process">The process.</param>
    /// <typeparam name="T"></typeparam>
    /// <returns>The <see cref="ActionResultDto"/>.</returns>
    public static ActionResultDto<T> GetActionResultDto<T>(this IDataProcess process) where T : ObjectWithIdDto
    {
        // result
        var dt = new ActionResultDto<T>()
        {
            // default result sate Valid
            Result = StateMachineActionResult.Valid,
            Data = (T)process.Data
        };

        // if action was execuetd - return action result
        if (process.TryGetCurrentActionResult(out var r))
        {
            // flattern result
            var results = r.Flattern();
            
            // if one or more confrim render confirm
            var confirm = results.OfType<UserConfirmRequiredActionResult>().FirstOrDefault();
            // Only the first confirm result in flattened order is used, and all other results are
            // ignored. Its ResultObject, or null when it is not a string, is put in front of its
            // messages.
            if (confirm != null)
            {
                // combine message 
                if (confirm?.Messages != null)
                {
                    confirm?.Messages?.Insert(0, confirm.ResultObject as string);
                }
                else
                {
                    confirm.Messages = new List<string>() { confirm.ResultObject as string };
                }

                // user confirm or plain user action
                dt.Result = StateMachineActionResult.UserActionRequired;
                dt.Messages = confirm.Messages;
                return dt;
            }

            // by muliple results
            foreach (var ar in results)
            {
                if (ar is UserInputActionResult)
                {
                    // no inputs
                    dt.UserInputs ??= new List<UserInput>();

                    var uiar = ar as UserInputActionResult;
                    // Failed is never downgraded here, and the check at 1104 upgrades to it. For
                    // example, [UserInput, Failed] ends up as UserActionRequired and then Failed,
                    // so Failed wins whatever the order.
                    dt.Result = dt.Result == StateMachineActionResult.Failed ? dt.Result : StateMachineActionResult.UserActionRequired;
                    dt.UserInputs.Add(uiar.UserInput);
                }

                if (ar is UserActionActionResult)
                {
                    // no inputs
                    dt.Actions ??= new List<UserAction>();

                    var uar = ar as UserActionActionResult;
                    dt.Result = dt.Result == StateMachineActionResult.Failed ? dt.Result : StateMachineActionResult.UserActionRequired;
                    dt.Actions.Add(uar.Action);
                }

                if (ar.State == ResultState.Failed)
                {
                    dt.Result = StateMachineActionResult.Failed;
                }

                // The first non-null Messages list is adopted by reference. Later messages are
                // appended into that same list object, so the leaf result's own list grows as
                // well.
                if (dt.Messages == null)
                {
                    dt.Messages = ar.Messages;
                }
                else if (ar.Messages != null)
                {
                    dt.Messages.AddRange(ar.Messages);
                }
            }
        }

        return dt;
    }

    /// <summary>
    /// Recurses through nested CompositeResult trees and keeps the child order, so a composite of
    /// [A, composite of [B, C]] yields [A, B, C].
    /// </summary>
    private static List<IActionResult> Flattern(this IActionResult result)
    {
        var l = new List<IActionResult>();

        if (result is CompositeResult cr)
        {
            foreach (var rl in cr.Results)
            {
                l.AddRange(Flattern(rl));
            }
        }
        else
        {
            l.Add(result);
        }

        return l;
    }

    /// <summary>
    /// Lets the loop append to any IList&lt;T&gt; one item at a time, keeping the order of the
    /// range.
    /// </summary>
    private static void AddRange<T>(this IList<T> list, IEnumerable<T> range)
    {
        foreach (var item in range)
        {
            list.Add(item);
        }
    }

    /// <summary>The try get current action result.</summary>
    /// <param name="process">The process.</param>
    /// <param name="result">The result.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    public static bool TryGetCurrentActionResult(this IProcess process, out IActionResult result)
    {
        // Reading CurrentActionResult is expected to throw ArgumentNullException when no result is
        // available. That case is reported as false with a null result, instead of being thrown.
        try
        {
            result = process.CurrentActionResult;

            return true;
        }
        catch (ArgumentNullException)
        {
            result = null;

            return false;
        }
    }
    #endregion
}
