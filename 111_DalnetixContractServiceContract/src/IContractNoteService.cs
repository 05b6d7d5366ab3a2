using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Contract.Service.Contract.Dto;

namespace Dalnetix.Contract.Service.Contract
{
    /// <summary>
    /// Interfaccia per il Service delle note di contratto.
    /// </summary>
    public interface IContractNoteService
    {
        /// <summary>
        /// Recupero della lista delle note di un contratto.
        /// </summary>
        List<ContractNoteDto> ListNotesForContract(Guid contractId, string contractNoteTypeKey);

        /// <summary>
        /// Saves a note from plain caption and text and returns nothing, so the caller does not
        /// receive the stored note.
        /// </summary>
        void SaveNoteToContract(Guid contractId, string contractNoteTypeKey, string caption,
            string note);

        /// <summary>
        /// The async variant takes a full note DTO and returns the saved note, which the caller can
        /// use from then on.
        /// </summary>
        Task<ContractNoteDto> SaveNoteAsync(Guid contractId, string noteTypeKey, ContractNoteDto note, CancellationToken ct = default);
    }
}
