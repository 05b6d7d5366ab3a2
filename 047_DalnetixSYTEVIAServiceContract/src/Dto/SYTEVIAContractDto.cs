/*
 * Describes a contract with its owner, amounts, currency, states, attachments and the
 * sub-contracts recorded under it. Most members are plain properties; LastUpdate and ContractName
 * are computed on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class SYTEVIAContractDto : IJOIContract
{
    #region Properties

    public Guid Id { get; set; }

    public PersonSimpleDto Owner { get; set; }

    public decimal Value { get; set; }

    public string Currency { get; set; }

    public decimal InitialValue { get; set; }

    public List<Tuple<System.DateTime, decimal>> HistoryOfContract { get; set; }

    public ContractType ContractType { get; set; }

    public List<CoAttachmentDto> Attachments { get; set; }

    public System.DateTime Date { get; set; }

    /// <summary>
    /// Latest of Date and the newest sub-contract date; a null or empty Contracts list contributes
    /// DateTime.MinValue, so Date alone is returned.
    /// </summary>
    public System.DateTime LastUpdate => new[]
    {
        Date,
        (Contracts?.Any() ?? false)
            ? Contracts.Max(x => x.Date)
            : DateTime.MinValue
    }.Max();

    public string Number { get; set; }

    public List<SYTEVIASubContractDto> Contracts { get; set; }

    public DramerexTypeDto State { get; set; }

    public DramerexTypeDto Type { get; set; }

    /// <summary>
    /// The enum member's name in upper case.
    /// </summary>
    public string ContractName => ContractType.ToString().ToUpper();

    public UserDto Intermediary { get; set; }

    #endregion
}
