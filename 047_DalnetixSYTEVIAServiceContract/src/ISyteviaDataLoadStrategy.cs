/*
 * Declares lookups a data-load strategy supplies: intermediaries for an optional viewer id, a
 * person's display name by id, and a contract's OZ string.
 */
using Dalnetix.Contract.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service.Contract
{
    public interface ISyteviaDataLoadStrategy
    {
        IList<PersonSimpleDto> GetIntermediary(Guid? viewerId);
        string GetPersonDisplayName(Guid id);
        string GetOZ(ContractDto contract);
    }
}
