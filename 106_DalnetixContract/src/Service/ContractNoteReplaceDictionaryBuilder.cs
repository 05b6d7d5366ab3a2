/*
 * Builds one placeholder/value pair for text replacement: the key is the note type key in square
 * brackets, and the value is the plain text of the contract's most recently changed note of that
 * type. Because of yield return, the note service is queried only when the caller enumerates the
 * result.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.Contract.Service {

    public class ContractNoteReplaceDictionaryBuilder : ICustomReplaceDictionaryBuilder {
        private static readonly ILogger Log = Serilog.Log.ForContext<ContractNoteReplaceDictionaryBuilder>();

        protected IContractNoteService ContractNoteService { get; set; }

        protected string ContractNoteTypeKey { get; set; } = "VERIFICATION_NOTE";

        public IEnumerable<KeyValuePair<string, object>> BuildDictionaryForReplacement(ContractDomain contract) {
            var lastSaleNote = ContractNoteService.ListNotesForContract(contract.Id, ContractNoteTypeKey)
                .OrderByDescending(n => n.Changedate)
                .FirstOrDefault();
            // The value is an empty string when the contract has no note of this type or the
            // newest note's text is null or empty.
            yield return new KeyValuePair<string, object>("[" + ContractNoteTypeKey + "]", string.IsNullOrEmpty(lastSaleNote?.TextPlain) ? "" : lastSaleNote.TextPlain);
        }
    }
}
