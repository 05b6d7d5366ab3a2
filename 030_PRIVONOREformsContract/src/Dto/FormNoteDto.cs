/*
 * Defines an empty state note type and a note tied to a contract and an optional state.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace PRIVONOR.Eforms.Contract.Dto
{
    public class StateNoteDto
    {
        public StateNoteDto()
        {
        }
    }

    public class EFormNoteDto : NoteDto
    {
        public Guid ContractId { get; set; }

        public Guid? StateId { get; set; }
    }
}
