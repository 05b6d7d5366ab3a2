/*
 * Finalizes a plan: it reloads the plan, approves all its items through the item service and saves
 * each item's rating as a dynamic value. The reloaded plan is then put on the process.
 */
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
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.CyclePlan.Contract.ET;
using Spring.Transaction.Interceptor;


namespace Dalnetix.CyclePlan.StateMachine
{
    public class FinalizeAction : CyclePlanAction
    {
        
        public virtual IUserCyclePlanDao UserCyclePlanDao { get; set; }

        public virtual IDao<UserCyclePlanItem> UserCyclePlanItemDao { get; set; }

        public virtual ICyclePlanTemplateDao CyclePlanTemplateDao { get; set; }

        public virtual IMaintainDynamicValuesService MaintainDynamicValues { get; set; }

        public virtual ICyclePlanService CyclePlanService { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(CyclePlanProcess context, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            CyclePlanDto dto = context.CyclePlan;

            // The process plan is replaced with the reloaded one, while the Done result is built
            // from the plan passed in.
            context.CyclePlan = InnerExecuteIm(dto);
            return Task.FromResult<IActionResult>(AbstractAction.Done(dto));
        }

        public CyclePlanDto InnerExecuteIm(CyclePlanDto dto)
        {
            // The plan is reloaded by Id, so approval works on the stored items rather than those
            // on the process.
            CyclePlanDto loaded = CyclePlanService.GetPlan(dto.Id, null);
            var res = CyclePlanService.PerformItemAction("approve", dto.Id, loaded.Items);

            foreach (var item in loaded.Items)
            {
                // The saved value is the proposed rating, falling back to the current one; with
                // ProposedRating null and CurrentRating 3, 3 is saved for the item's target.
                var iValue = new DFItemValueDto()
                {
                    ItemId = item.RatingId,
                    RelatedObject = item.Target.Id,
                    Value = item.ProposedRating ?? item.CurrentRating
                };

                // Values are saved for every loaded item before the approve result is checked.
                MaintainDynamicValues.SaveValue(iValue, false, false);
            }
            
            // A non-OK approve result throws StateMachineException out of InnerExecuteAsync, so
            // the process plan is left unchanged.
            if (res.Result == OperationResultDto.OpResult.OK)
            {
                loaded.Items = res.Data;
                return loaded;
            }
            else throw new StateMachineException();
        }
    }
}
