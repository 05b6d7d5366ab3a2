using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.Core.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Threading;

namespace Dalnetix.Contract.Service.Contract
{
    /// <summary>
    /// Interfaccia del form del contratto.
    /// </summary>
    public interface IContractFormService
    {
        /// <summary>
        /// Lancia l'azione con i parametri richiesti.
        /// </summary>
        Task<ActionResultDto<ContractDto>> PerformAction(ContractDto dto, 
            string actionId,
            List<UserInput> userInputs = null,
            CancellationToken ct = default);

        /// <summary>
        /// Iterro le azioni filtrando per ruolo
        /// </summary>
        Task<IList<ActionDto>> GetAvailableActions(ContractDto dto, 
            bool isModelValid = true,
            CancellationToken ct = default);

        /// <summary>
        /// Iterro le transizioni concrete disponibili
        /// </summary>
        Task<IEnumerable<TransitionDto>> GetValidTransitions(Guid? stateFrom = null, 
            string requiredAction = null,
            CancellationToken ct = default);

        /// <summary>
        /// The priorities are pairs of a Guid and an int; the optional state and type let the
        /// caller choose them instead of reading them from the contract.
        /// </summary>
        List<ParsedContractGroupBoxDto> GetSortedGroupboxes(ContractDto contractDto,
            List<KeyValuePair<Guid, int>> priorities,
            Guid? coState = null,
            Guid? coType = null
        );

        /// <summary>
        /// Calcola la lista dei valori partendo dalla lista dei campi moltiplicati per gli eventuali operatori di riga.
        /// </summary>
        List<ContractValueDto> GetValues(ContractDto contractDto,
            List<KeyValuePair<Guid, int>> priorities
        );

        /// <summary>
        /// Crea un contratto di tipo pratica anagrafica associato al fornitore
        /// </summary>
        ContractDto CreateContractForSupplier(PersonSimpleDto personDto, 
            DramerexTypeDto contractType, 
            List<KeyValuePair<Guid, int>> priorities
        );

        /// <summary>
        /// Takes the contract, one of its values and the matching field together, so all three
        /// should refer to the same contract field.
        /// </summary>
        void WritethroughCF(ContractDto contract, 
            ContractValueDto value,
            ContractFieldDto field
        );
    }
}
