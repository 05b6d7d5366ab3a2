/*
 * Batch cycle plan operations keyed by a login name. Each returns a list of plan results.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dto;
using Dalnetix.CyclePlan.Contract.Dto;

namespace Dalnetix.CyclePlan.Contract
{
    public interface IManageCyclePlanService
    {
        List<OperationResultDto<CyclePlanDto>> Generate(string login);
        List<OperationResultDto<CyclePlanDto>> DoAction(string action, string login);
    }
}
