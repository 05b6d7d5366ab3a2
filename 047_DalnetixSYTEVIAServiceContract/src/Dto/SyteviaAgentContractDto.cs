/*
 * Extends ContractDto with agent, date, number and value, plus display strings built from them.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class SyteviaAgentContractDto : ContractDto, ISyteviaAgent
{
    #region Properties

    public PersonSimpleDto Agent { get; set; }

    public DateTime? Date { get; set; }

    public string ContractNumber { get; set; }

    public decimal? Value { get; set; }

    public string AgentPrintName => (Agent == null) ? string.Empty : Agent.PrintName;

    /// <summary>
    /// Uses Date when set, otherwise Adddate from the base type, shown as a short date in the
    /// current culture.
    /// </summary>
    public string DatePrint => (Date ?? Adddate).ToShortDateString();

    public string ValuePrint => !Value.HasValue ? string.Empty : Value.Value.ToString("C2");

    #endregion
}
