/*
 * Reads and creates notes attached to contracts through a note data-access object, with each
 * public method marked to run in a Spring transaction. Listing filters a contract's notes by type
 * key and converts them to DTOs. Both save methods build a new note entity, resolve the type key
 * to a note type, and record the current user as owner.
 */
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Contract.Service {

    public class ContractNoteService : IContractNoteService {

        public IContractNoteDao ContractNoteDao { get; set; }
      
        public Dalnetix.Common.Dao.Contract.IDramerexTypeDao DramerexTypeDao { get; set; }

        public ISecurityService SecurityService { get; set; }



        [Transaction]
        public List<ContractNoteDto> ListNotesForContract(Guid contractId, string contractNoteTypeKey) {
            // A null or empty type key returns every note of the contract; otherwise only notes
            // whose type key matches exactly are kept.
            return ContractNoteDao.FindByContract(contractId)
                .Where(n => string.IsNullOrEmpty(contractNoteTypeKey) || n.NoteType.Key == contractNoteTypeKey)
                .Select(n => n.CreateDto()).ToList();
        }

        [Transaction]
        public void SaveNoteToContract(Guid contractId, string contractNoteTypeKey, string caption, string note) {
            ContractNote newContractNote = new ContractNote() {
                NoteType = new DramerexType(Dalnetix.Common.Service.Contract.ET.NoteTypes.ET[contractNoteTypeKey]?.Id ?? Dalnetix.Common.Service.Contract.ET.NoteTypes.General.Id),
                Caption = caption,
                TextPlain = note,
                IsEditable = true,
                Contract = new Dao.Contract.Domain.ContractDomain() { Id = contractId },
                Owner = new User() { Id = SecurityService.CurrentUser.Id, Name = SecurityService.CurrentUser.Name }
            };
            ContractNoteDao.Save(newContractNote);
        }


        [Transaction]
        public async Task<ContractNoteDto> SaveNoteAsync(Guid contractId, string noteTypeKey, ContractNoteDto note, CancellationToken ct = default) {
            ContractNote newContractNote = new ContractNote() {
                NoteType = new DramerexType(Dalnetix.Common.Service.Contract.ET.NoteTypes.ET[noteTypeKey]?.Id ?? Dalnetix.Common.Service.Contract.ET.NoteTypes.General.Id),
                Caption = note.Caption,
                TextPlain = note.TextPlain,
                TextRtf = note.TextRtf,
                IsEditable = note.IsEditable,
                Contract = new Dao.Contract.Domain.ContractDomain() { Id = contractId },
                Owner = new User() { Id = SecurityService.CurrentUser.Id, Name = SecurityService.CurrentUser.Name },
                SentDate = note.SentDate.ToUtcKind(),
                SentTo = note.SentTo
            };

            // The entity returned by the DAO replaces the local one, so the DTO is built from the
            // saved entity as the DAO returns it.
            newContractNote = await ContractNoteDao.SaveAsync(newContractNote, ct).ConfigureAwait(false);
            return newContractNote.CreateDto();
        }
    }

}
