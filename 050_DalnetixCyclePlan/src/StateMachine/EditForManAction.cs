/*
 * Handles the manager-side edit. It groups the plan's items by status and sends each group to the
 * item service under its own operation code. It then replaces the plan's items with what the
 * groups returned, or fails the shift if any group failed.
 */
using System;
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
    public class EditForManAction : CyclePlanAction
    {
        public virtual IUserCyclePlanDao UserCyclePlanDao { get; set; }

        public virtual IDao<UserCyclePlanItem> UserCyclePlanItemDao { get; set; }

        public virtual ICyclePlanTemplateDao CyclePlanTemplateDao { get; set; }

        public virtual ICyclePlanService CyclePlanService { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(CyclePlanProcess context, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            CyclePlanDto dto = context.CyclePlan;
            var groups = dto.Items.GroupBy(x=>x.ItemStatus);
            var items = new List<CyclePlanItemDto>();
            // res.Data is the same list as items, so adding to items fills the data written back
            // on success.
            var res = new OperationResultDto<IList<CyclePlanItemDto>> { Data = items };
            foreach (var grp in groups)
            {
                var op = "edit";
                // Approved, Rejected, New and Removed map to mapprove, mreject, mcreate and
                // mremove; any other status throws NotSupportedException, after earlier groups
                // have already been sent.
                if (grp.Key == PlanItemStatus.Approved) op = "mapprove";
                else if (grp.Key == PlanItemStatus.Rejected) op = "mreject";
                else if (grp.Key == PlanItemStatus.New) op = "mcreate";
                else if (grp.Key == PlanItemStatus.Removed) op = "mremove";
                else throw new NotSupportedException();

                var subres = CyclePlanService.PerformItemAction(op, dto.Id, grp.ToList());
                // A failed group does not stop the loop: later groups still run, the last
                // failure's messages are kept, and the failed group's items are not added.
                if (subres.IsFailed())
                {
                    res.Result = OperationResultDto.OpResult.Fail;
                    res.ErrorMessages = subres.ErrorMessages;
                }
                else items.AddRange(subres.Data ?? []);
            }
            if (res.Result == OperationResultDto.OpResult.OK)
            {
                // On success the plan's items are set from res.Data, which holds the items the
                // group actions returned.
                dto.Items = res.Data;
                return Task.FromResult<IActionResult>(AbstractAction.Done(dto));
            }
            else return Task.FromResult<IActionResult>(AbstractAction.Fail(dto));
        }
    }
}
