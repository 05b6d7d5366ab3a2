/*
 * The cycle plan service contract. It finds periods and templates for a user, searches, loads and
 * generates plans, and submits, edits and acts on items. It also reports summaries, capacity,
 * rates and frequencies, and reacts to target group changes. Mutating calls return
 * OperationResultDto wrappers carrying the changed plan or items.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;
using Dalnetix.CyclePlan.Contract.Dto;

namespace Dalnetix.CyclePlan.Contract
{
    public interface ICyclePlanService
    {
        PagedDataDto<CyclePlanDto> SearchCyclePlans(SearchFilterDto search, PagingInfoDto pi, SortingInfoDto si);

        CyclePlanPeriodDto GetCurrentPeriod(Guid? userid);
        IList<CyclePlanPeriodDto> GetPlanTempaltes(DateTime? opendate, Guid? userid);
        /// <summary>
        /// finalStateOnly is a nullable flag, and forManagers defaults to null, so callers may
        /// leave it out.
        /// </summary>
        IList<CyclePlanPeriodDto> GetPlanPeriods(Guid? userid, bool? finalStateOnly
            , bool? forManagers = null);
        CyclePlanPeriodDto GetNextPeriod(CyclePlanPeriodDto period);

        /// <summary>
        /// Unlike GetCurrentPeriod, both ids are required here.
        /// </summary>
        CyclePlanPeriodDto GetPreviousPeriod(Guid userid, Guid templateid);

        CyclePlanDto GetPlan(Guid plan, bool? loaditems);
        /// <summary>
        /// PartialItemSubmit, PerformItemAction and EditItemPlan all take a plan id and a list of
        /// items, and return the resulting item list.
        /// </summary>
        OperationResultDto<IList<CyclePlanItemDto>> PartialItemSubmit(Guid plan, IList<CyclePlanItemDto> items);
        OperationResultDto<IList<CyclePlanItemDto>> PerformItemAction(string action, Guid plan, IList<CyclePlanItemDto> item);
        /// <summary>
        /// prev defaults to null, so callers without a previous period can leave it out.
        /// </summary>
        OperationResultDto<CyclePlanDto> PerformAction(string action, CyclePlanDto plan, CyclePlanPeriodDto prev = null);
        IList<ActionDto> GetAvailableActions(CyclePlanDto dto);
        /// <summary>
        /// Takes both the period to generate from and a future period.
        /// </summary>
        OperationResultDto<CyclePlanDto> Generate(CyclePlanPeriodDto period, CyclePlanPeriodDto future);
        OperationResultDto<IList<CyclePlanItemDto>> PartialGenerate(Guid planid, IList<CyclePlanTargetDto> targets);
        CyclePlanSummaryDto GetPlanSummary(Guid planid);
        OperationResultDto<IList<CyclePlanItemDto>> EditItemPlan(Guid plan, IList<CyclePlanItemDto> items);

        IList<VisitFrequencyPlanDto> ListVisitFrequencyPlan();

        CallCapacityInfoDto GetCallCapacity(Guid planid);
        IList<CyclePlanPeriodDto> ListPeriods(DateTime? from, DateTime? to);
        /// <summary>
        /// All three filters are optional and default to null.
        /// </summary>
        IList<CallRateDto> ListCallRates(Guid? orgUnitId = null, Guid? activityType = null, decimal? callRate = null);

        /// <summary>
        /// Single-target form that returns a bool. isAdd chooses adding or removing, and
        /// isInstitution gives the target kind.
        /// </summary>
        bool HandleTGChange(Guid userId, Guid targetGroupId, Guid relatedObjectId, bool isAdd, bool isInstitution);

        /// <summary>
        /// Batch form: each Guid is paired with a bool per target, and the result is a list of
        /// Guids.
        /// </summary>
        List<Guid> HandleTGChangeMulti(Guid userId, Guid targetGroupId, List<Tuple<Guid, bool>> relatedObjectId, bool isAdd);

        /// <summary>
        /// Both checks are keyed by user and target group, not by plan id.
        /// </summary>
        bool IsAsociatedCyclePlanEditable(Guid userId, Guid targetGroupId);
        bool IsAsociatedCyclePlanOpened(Guid userId, Guid targetGroupId);
    }
}
