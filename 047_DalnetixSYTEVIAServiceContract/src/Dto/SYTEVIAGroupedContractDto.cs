/*
 * Groups several contracts of one ContractType and derives owner, date, total value and currency
 * from the list on each read.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class SYTEVIAGroupedContractDto
{
    #region Properties

    public List<SYTEVIAContractDto> Contracts { get; set; }

    public ContractType ContractType { get; set; }

    public string ContractName => ContractType.ToString().ToUpper();

    /// <summary>
    /// The constructor leaves Contracts empty, and Owner and Date then throw
    /// InvalidOperationException; Value sums to zero and Currency falls back to CZK.
    /// </summary>
    public PersonSimpleDto Owner => Contracts.First().Owner;

    public System.DateTime Date => Contracts.Max(c => c.LastUpdate);

    public decimal Value => Contracts.Sum(x => x.Value);

    public string Currency => Contracts.FirstOrDefault(c => c.Currency != null)?.Currency ?? "CZK";

    #endregion
    #region Ctor

    public SYTEVIAGroupedContractDto()
    {
        Contracts = new List<SYTEVIAContractDto>();
    }

    #endregion
}
