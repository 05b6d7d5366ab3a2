/*
 * Handles the edit shift: it sends the plan's items to the cycle-plan service in at most two
 * batches and rebuilds the item list from the service's replies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.CyclePlan.Dao.Contract;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.CyclePlan.Contract.ET;

namespace Dalnetix.CyclePlan.StateMachine
{
    public class EditAction : CyclePlanAction
    {
        public virtual IUserCyclePlanDao UserCyclePlanDao { get; set; }

        public virtual IDao<UserCyclePlanItem> UserCyclePlanItemDao { get; set; }

        public virtual ICyclePlanTemplateDao CyclePlanTemplateDao { get; set; }

        public virtual ICyclePlanService CyclePlanService { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(CyclePlanProcess context, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            CyclePlanDto dto = context.CyclePlan;
            List<CyclePlanItemDto> newitems = new List<CyclePlanItemDto>();

            // Items are split into new ones (New) sent to "create" and the rest sent to "edit";
            // the plan's items are replaced by what the service returns.
            foreach (var grp in dto.Items.GroupBy(x => x.ItemStatus == PlanItemStatus.New))
            {
                // GroupBy yields groups in order of first appearance, so the first item's status
                // decides which call runs first; an empty item list makes no calls and leaves the
                // plan with no items.
                var res = CyclePlanService.PerformItemAction(grp.Key?"create":"edit", dto.Id, grp.ToList());
                // On a failed batch the shift fails at once, and the plan keeps its original items
                // even if an earlier batch succeeded.
                if (res.Result != OperationResultDto.OpResult.OK)
                    return Task.FromResult<IActionResult>(AbstractAction.Fail(dto));
                newitems.AddRange(res.Data);
            }

            // Items are written back only after both batches succeeded.
            dto.Items = newitems;

            return Task.FromResult<IActionResult>(AbstractAction.Done(dto));
        }
    }
}
