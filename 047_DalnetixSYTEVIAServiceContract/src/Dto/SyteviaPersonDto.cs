/*
 * Person record extended with an assigned agent; AgentPrintName is empty when no agent is set.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class SyteviaPersonDto : PersonSimpleDto, ISyteviaAgent
{
    #region Properties

    public PersonSimpleDto Agent { get; set; }

    public string AgentPrintName => (Agent == null) ? string.Empty : Agent.PrintName;

    #endregion
}
