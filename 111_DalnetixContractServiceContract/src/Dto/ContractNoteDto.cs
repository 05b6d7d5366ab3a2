/*
 * Note data object that adds a contract reference, a send date, a recipient string and a contract
 * state type to NoteDto.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    public class ContractNoteDto : NoteDto
    {
        public ContractDto Contract { get; set; }

        public DateTime SentDate { get; set; }
        public string SentTo { get; set; }
        public DramerexTypeDto ContractState { get; set; }
    }
}
