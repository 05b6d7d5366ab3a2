/*
 * Carries one contract between the contract service and its clients: number, amounts, owner and
 * person, state and type, amount entries, custom-field values, child contracts and an optional
 * parent. Other code here depends on it: the export middleware reads State.Id to find
 * state-machine transitions and swaps the whole DTO for the one the service returns. The
 * commission summaries read the CF_M_DAY entry of Values.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// Contract contract
    /// </summary>
    public class ContractDto : ObjectWithIdDto
    {
        /// <summary>
        /// number
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Add date
        /// </summary>
        public DateTime Adddate { get; set; }

        /// <summary>
        /// Total amount
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// Owner user
        /// </summary>
        public UserDto? Owner { get; set; }

        /// <summary>
        /// The person.
        /// </summary>
        public PersonSimpleDto? Person { get; set; }


        /// <summary>
        /// State change date
        /// </summary>
        public DateTime StateChangeDate { get; set; }

        /// <summary>
        /// State
        /// </summary>
        public DramerexTypeDto State { get; set; }

        /// <summary>
        /// Plain-text state and type names kept beside the State and Type objects; unlike those
        /// objects, either may be null.
        /// </summary>
        public string? StateName { get; set; }
        public string? TypeName { get; set; }

        /// <summary>
        /// Contract type
        /// </summary>
        public DramerexTypeDto Type { get; set; }


        /// <summary>
        /// Entries
        /// </summary>
        public IList<ContractEntryDto> Entries { get; set; }


        /// <summary>
        /// Values
        /// </summary>
        public IList<ContractValueDto> Values { get; set; }
        

        /// <summary>
        /// Contracts
        /// </summary>
        public IList<ContractDto> Contracts { get; set; }

        public IList<ActionDto> AvailableActions { get; set; }

        /// <summary>
        /// Self-referencing link, so a parent can have its own parent; null when the contract has
        /// none.
        /// </summary>
        public ContractDto? ParentContract { get; set; }

        public string CustomDisplayName { get; set; }

        /// <summary>
        /// The supplier, address, bank and identification fields are virtual, so a derived or proxy
        /// class can override them. SignatureDate is the only nullable date among them.
        /// </summary>
        public virtual string Supplier { get; set; }
        public virtual string Street { get; set; }
        public virtual string City { get; set; }
        public virtual string Zip { get; set; }
        public virtual DateTime? SignatureDate { get; set; }
        public virtual string Bank { get; set; }
        public virtual string AccountNumber { get; set; }
        public virtual string Rc { get; set; }
        public virtual string Ico { get; set; }
        public virtual string Dic { get; set; }
        public virtual string SpecSymbol { get; set; }
        public virtual string ConstSymbol { get; set; }
        public virtual string Iban { get; set; }

        public string? StateActionParam { get; set; }

        public List<string>? Warnings { get; set; }

        public bool Discard { get; set; }
    }
}
