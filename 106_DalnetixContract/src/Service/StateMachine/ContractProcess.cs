/*
 * Workflow process state for one contract. It mirrors state changes onto the contract DTO and
 * carries the user's confirmation key between action runs. On activation the state id, a Guid
 * string, selects the contract's State from ContractStates. On deactivation the leaving state is
 * kept in FromState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Welvolor.StateMachine;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine
{
    public class ContractProcess : Process, IDataProcess, IUserConfirmationProcess, ISkipActionTokenProcess
    {
        /// <summary>
        /// Exposes the contract as the process data object, so reading Data after Contract is
        /// replaced returns the new contract.
        /// </summary>
        public object Data => Contract;

        public ContractDto Contract { get; set; }

        public string UserConfirmationKey { get; set; }

        public bool SkipNextAction { get; set; }

        public List<UserInput> UserInputs { get; internal set; }
        public Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto FromState { get; set; }

        public override async Task ActivateStateAsync(string stateId, CancellationToken ct = default)
        {
            // The state is set before the base activation runs. An id that is not a Guid makes new
            // Guid throw, and a Guid with no ContractStates entry makes First throw.
            Contract.State = ContractStates.ET.First(x => x.Id == new Guid(stateId));
            await base.ActivateStateAsync(stateId, ct).ConfigureAwait(false);
        }

        public override async Task DeactivateStateAsync(string stateId, CancellationToken ct = default)
        {
            // An unparseable id clears FromState, but a parseable id with no matching state still
            // makes First throw.
            if (Guid.TryParse(stateId, out var id))
            {
                FromState = ContractStates.ET.First(x => x.Id == id);
            }
            else
                FromState = null;

            await base.DeactivateStateAsync(stateId, ct).ConfigureAwait(false);
        }

        public bool HasConfirmationKey(string key)
        {
            // Exact, case-sensitive comparison; a null key throws instead of returning false.
            return key.Equals(UserConfirmationKey);
        }

        public bool HasConfirmationKey()
        {
            return UserConfirmationKey != null;
        }

        public string GetConfirmationKey(string key = null)
        {
            // The key argument is ignored; the stored key, or null, is returned either way.
            return HasConfirmationKey() ? UserConfirmationKey : null;
        }

        public T GetConfirmationKeyValue<T>(string key)
        {
            return default;
        }    
        
        public bool ModelStateIsValid { get; set; }
    }
}
