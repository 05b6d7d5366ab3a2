/*
 * Binds a list of EvaluationDto entries to their SYTEVIAContractDto, with list behaviour inherited
 * from ExtendedList.
 */
using System.Collections.Generic;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class EvaluationList : ExtendedList<SYTEVIAContractDto, EvaluationDto>
{
    #region Ctor

    public EvaluationList(SYTEVIAContractDto contract, List<EvaluationDto> data) : base(contract, data)
    {
    }

    #endregion
}
