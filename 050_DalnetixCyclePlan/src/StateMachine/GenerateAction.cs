/*
 * Handles plan generation: it asks the cycle-plan service to generate a plan for a target period,
 * optionally from a source period, and puts the generated plan on the process.
 */
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Dto.Helper;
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
    public class GenerateAction : CyclePlanAction
    {  
        public virtual IUserCyclePlanDao UserCyclePlanDao { get; set; }

        public virtual IDao<UserCyclePlanItem> UserCyclePlanItemDao { get; set; }

        public virtual ICyclePlanTemplateDao CyclePlanTemplateDao { get; set; }

        public virtual IMaintainDynamicValuesService MaintainDynamicValues { get; set; }

        public virtual ICyclePlanService CyclePlanService { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(CyclePlanProcess context, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            CyclePlanPeriodDto src = null;
            CyclePlanPeriodDto trg = null;
            // With a Previous period set, Previous is the target and the current plan's period is
            // the source; without it, the current plan's period is the target and the source stays
            // null.
            if (context.Previous != null)
            {
                trg = context.Previous;
                src = context.CyclePlan.ExtractPeriod(true);
            }
            else
            {
                trg = context.CyclePlan.ExtractPeriod(true);
            }

            var res = CyclePlanService.Generate(trg, src);
            // Only Fail aborts the shift; other non-success results still put res.Data on
            // the process.
            if (res.Result == OperationResultDto.OpResult.Fail)
                throw new StateMachineException();
            // The generated plan replaces the process plan, so the process Id follows its Id
            // through the CyclePlan setter, which ignores a null Data.
            context.CyclePlan = res.Data;
            return Task.FromResult<IActionResult>(AbstractAction.Done(res.Data));
        }        
    }
}
