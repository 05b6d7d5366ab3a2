/*
 * Base for export steps that move contracts through the contract state machine. Invoke runs the
 * subclass's InvokeInternal; if that throws, Invoke logs the error, tries to push every input
 * contract into the Error export action and returns an empty list. PerformAction finds the single
 * EXPORT_<ACTION> transition leaving the contract's state, runs it and falls back to Error on
 * failure. ContractService must be assigned before any call.
 */
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Contract.Service.Contract.Export
{
    public abstract class BaseExportMiddleware : IExportMiddleware
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<BaseExportMiddleware>();

        protected IContractService ContractService { get; set; }

        protected abstract List<ContractDto> InvokeInternal(List<ContractDto> list);

        public List<ContractDto> Invoke(List<ContractDto> list)
        {
            try
            {
                return InvokeInternal(list);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                // Failures while moving contracts to Error are logged and swallowed, so Invoke
                // still returns the empty list.
                try
                {
                    if (list != null)
                    {
                        foreach (var contractDto in list)
                        {
                            // A foreach variable can't be passed by ref, so it is copied to a
                            // local first; the replaced DTO is then discarded.
                            var dto = contractDto;
                            PerformAction(ref dto, ExportAction.Error, e.Message);
                        }
                    }
                }
                catch (Exception e2)
                {
                    Log.Error(e2, "Can't perform actions");
                }

                return new List<ContractDto>();
            }
        }


        /// <summary>
        /// For example, ExportAction.Start becomes EXPORT_START, the transition name looked up in
        /// the state machine.
        /// </summary>
        private static string MapAction(ExportAction action)
        {
            return "EXPORT_" + action.ToString().ToUpperInvariant();
        }


        /// <summary>
        /// Returns true only when the service reports Valid, and then dto is replaced by the
        /// returned data. Any other outcome calls this method again with Error, and that Error call
        /// only logs, so the recursion stops after one level.
        /// </summary>
        protected bool PerformAction(ref ContractDto dto, ExportAction action, string msg = null)
        {
            var actionId = GetActionId(action, dto.State.Id);

            if (actionId == null)
            {
                msg = $"Can't go to {action} from state id: '{dto.State.Id}'";

                if (action == ExportAction.Error)
                    Log.Error(msg);
                else
                    PerformAction(ref dto, ExportAction.Error, msg);

                return false;
            }

            var actionResult = ContractService.PerformAction(dto, actionId).Result;

            if (actionResult.Result == StateMachineActionResult.Valid)
            {
                dto = actionResult.Data;
                return true;
            }

            msg =
                $"Can't perform action '{action}' form state id '{dto.State.Id}' because {string.Join(", ", actionResult.Messages)}";

            if (action == ExportAction.Error)
                Log.Error(msg);
            else
                PerformAction(ref dto, ExportAction.Error, msg);

            return false;
        }

        /// <summary>
        /// Returns null when no transition matches. SingleOrDefault throws if more than one
        /// matches, so each state may have at most one transition per export action.
        /// </summary>
        private string GetActionId(ExportAction action, Guid stateFrom)
        {
            var transitions = ContractService.GetValidTransitions(stateFrom, MapAction(action)).Result;

            var transition = transitions.SingleOrDefault();

            return transition?.Id;
        }


        /// <summary>
        /// Passing null as the source state fetches the action's transitions from all states; empty
        /// source ids are dropped and duplicates are merged.
        /// </summary>
        protected List<Guid> GetStatesFor(ExportAction action)
        {
            var transitions = ContractService.GetValidTransitions(null, MapAction(action)).Result;

            return transitions.Select(t => t.StateFrom).Where(id => id != Guid.Empty).Distinct().ToList();
        }
    }
}
