/*
 * Binds a list of AbsoluteValueDto entries to the SYTEVIAContractDto they belong to, reusing
 * ExtendedList for all list behaviour.
 */
using System.Collections.Generic;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class AbsoluteValueList : ExtendedList<SYTEVIAContractDto, AbsoluteValueDto>
{
    #region Ctor

    public AbsoluteValueList(SYTEVIAContractDto contract, List<AbsoluteValueDto> data) : base(contract, data)
    {
    }

    #endregion
}
