/*
 * A single entry under a contract, of kind State, Add or Withdraw, with amount, date, states and a
 * link back to its parent contract.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class SYTEVIASubContractDto : IJOIContract
{
    #region Properties

    public Guid Id { get; set; }

    public string Number { get; set; }

    public ContractType Type { get; set; }

    public decimal Value { get; set; }

    public string Currency { get; set; }

    public System.DateTime Date { get; set; }

    public DramerexTypeDto State { get; set; }

    public DramerexTypeDto DataType { get; set; }

    public SYTEVIAContractDto ParentContract { get; set; }

    #endregion

    /// <summary>
    /// An unset Type defaults to State, the first member.
    /// </summary>
    public enum ContractType
    {
        State,
        Add,
        Withdraw
    }
}
