/*
 * Runs batch cycle-plan work through the injected services. DoAction maps an action name to the
 * one plan state it applies to and searches plans in that state from the last two months,
 * optionally for one login's user. For each plan found it performs the matching available
 * state-machine action. Generate walks the employees valid today and finds each one's next period
 * once it has opened. It then reuses that period's plan if it is still Created, or builds a new
 * one, and performs its Generate action. Both methods collect the operation results and flush the
 * user plan DAO inside the loop, so each plan's changes are pushed before the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.CyclePlan.Contract.Dto;
using Serilog;
using Dalnetix.Security.Service.Contract;
using Spring.Transaction.Interceptor;
using Spring.Util;
using Dalnetix.CyclePlan.Dao.Contract;


namespace Dalnetix.CyclePlan
{
    public class ManageCyclePlanService: IManageCyclePlanService
    {
        public ICyclePlanService CyclePlanService { get; set; }
        public ISecurityService SecurityService { get; set; }
        public IManageOrgStructureService OrgStructureService { get; set; }

        public IUserCyclePlanDao UserCyclePlanDao { get; set; }
        
        private static readonly ILogger Log = Serilog.Log.ForContext<ManageCyclePlanService>();

        /// <summary>
        /// Spring's Transaction attribute wraps the whole batch, so every plan processed here
        /// shares one transaction.
        /// </summary>
        [Transaction]
        public virtual List<OperationResultDto<CyclePlanDto>> DoAction(string action, string login)
        {
            // A null action stops the call here, before GetStateFilter or any search runs.
            AssertUtils.ArgumentNotNull(action, "action is null");
            // Details are loaded and only plans from two months before now onward are searched.
            SearchFilterDto filter = new SearchFilterDto()
            {
                LoadDetail = true,
                DateFrom=DateTime.Now.AddMonths(-2)
            };

            // get by user to process if login provided
            if (!string.IsNullOrEmpty(login))
            {
                OrgSearchFilterDto orgfilter = new OrgSearchFilterDto();
                orgfilter.Login = login;
                var emps = OrgStructureService.FindEmployees(orgfilter);

                // Only the first employee matching the login narrows the search to that user.
                filter.User = emps[0].UserId;
            }

            // filter by state
            var statefilter = GetStateFilter(action);
            // The search takes exactly one state, for example "Submit" (any case) selects only
            // Opened plans.
            filter.States = new List<Guid>() { statefilter.Id };
            
            // Results come sorted by Id ascending, so plans are processed in Id order.
            var results = this.CyclePlanService.SearchCyclePlans(filter, new PagingInfoDto(0, 0), 
                new SortingInfoDto("Id", SortDirection.Ascending));
            var dtoes = results.CurrentData.ToList();
            var res = new List<OperationResultDto<CyclePlanDto>>(); 
            // apply the action to each found plan
            foreach (var plan in dtoes)
            {
                string iLogin = SecurityService.GetUser(plan.UserId).Login;
                // The logged index is zero-based, so the first of three plans logs as 0/3.
                Log.Information("......working on {0}/{1} ({2})", dtoes.FindIndex(x => x.Id==plan.Id), dtoes.Count, iLogin);
                // The plan's available actions are matched on Code ignoring case, skipping any
                // action described as "_SAVE_" and any with a null Code; the first match wins.
                var newaction = this.CyclePlanService.GetAvailableActions(plan).FirstOrDefault(x => x.Description!="_SAVE_" && x.Code!=null && x.Code.Equals(action, StringComparison.InvariantCultureIgnoreCase));
                if (newaction != null)
                { 
                    OperationResultDto<CyclePlanDto> iResr = this.CyclePlanService.PerformAction(newaction.Id, plan, null);
                    res.Add(iResr);
                }
                else
                {
                    Log.Information("No shift! Skipping.");
                }
                // The flush runs for every plan, including those skipped for lack of a matching
                // action.
                UserCyclePlanDao.Flush();
            }
            return res;
        }

        /// <summary>
        /// Get state to select in action processing
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        private Common.Service.Contract.Dto.DramerexTypeDto GetStateFilter(string action)
        {
            // All three comparisons ignore case, so "APPROVE" selects RequestsApproval plans.
            if (action.Equals("submit", StringComparison.InvariantCultureIgnoreCase))
            {
                return CyclePlan.Contract.ET.CyclePlanStatus.Opened;
            }

            if (action.Equals("open", StringComparison.InvariantCultureIgnoreCase))
            {
                return CyclePlan.Contract.ET.CyclePlanStatus.Created;
            }
            if (action.Equals("approve", StringComparison.InvariantCultureIgnoreCase))
            {
                return CyclePlan.Contract.ET.CyclePlanStatus.RequestsApproval;
            }



            // Any other name, such as "generate", ends DoAction before any plan is searched.
            throw new ArgumentException("invalid action");
        }
        
        [Transaction]
        public List<OperationResultDto<CyclePlanDto>> Generate(string login)
        {
            // Without a login the filter is left open, so every employee the org service returns
            // for today is processed.
            OrgSearchFilterDto empfilter = new OrgSearchFilterDto();
            if (!string.IsNullOrEmpty(login))
            {
                empfilter.Login = login;
            }
            empfilter.Date = DateTime.Today; // is the same as NOW.Date, no TimeZone issue

            var emps = OrgStructureService.FindEmployees(empfilter);

            var res = new List<OperationResultDto<CyclePlanDto>>();
            foreach (var emp in emps)
            {
                string iLogin = SecurityService.GetUser(emp.UserId).Login;
                
                // only users with CP module
                if (!SecurityService.IsUserInRole(iLogin, "MobileWeb.CyclePlan.All"))
                {
                    // Skipped users get no entry in the returned results, only a log line.
                    Log.Information("....skipping {0} ({1}); CP module not assigned", emp.PrintName, iLogin);
                    continue;
                }
                Log.Information("....generating {0} ({1})", emp.PrintName, iLogin);
                var curper = CyclePlanService.GetCurrentPeriod(emp.UserId);
                // A missing current period is the only skip that adds a failure result, carrying
                // the message text.
                if (curper == null)
                {
                    var msg = string.Format("No period for {0}", emp.UserId);
                    Log.Warning(msg);
                    res.Add(new OperationResultDto<CyclePlanDto>(msg));
                    continue;
                }

                //get next period
                var nextper = CyclePlanService.GetNextPeriod(curper);
                // A next period opening tomorrow is skipped; one opening today or earlier goes on
                // to generation.
                if (nextper.OpenDate > DateTime.Now.Date)
                {
                    var msg = string.Format("nextperiod.OpenDate <= DateTime.Now {0}", nextper.OpenDate);
                    Log.Warning(msg);
                    continue;
                }

                // find cp with next period
                var filter = new SearchFilterDto()
                {
                    Period = nextper.PeriodId,
                    User = nextper.UserId
                };

                var results = this.CyclePlanService.SearchCyclePlans(filter, new PagingInfoDto(0, 0),
                    new SortingInfoDto("Id", SortDirection.Ascending));
                var dtoes = results.CurrentData.ToList();


                var dto = new CyclePlanDto();
                // Only the first plan found for the user and next period is considered.
                if (dtoes.Count > 0)
                {
                    //if exists, check the state
                    dto = dtoes[0];
                    // An existing plan is regenerated only while it is still Created; any other
                    // state is logged and skipped.
                    if (dto.Status.Id == CyclePlan.Contract.ET.CyclePlanStatus.Created.Id) 
                    {
                        // can be processed
                    } 
                    else
                    {
                        var msg = string.Format("Plan exists {0}", dto.Id);
                        Log.Warning(msg);
                        continue;
                    }
                }
                else
                {
                    // create new
                    dto.Id = Guid.Empty;
                    // A new plan is built from the next period's dates and target group, with the
                    // user taken from the current period and no status.
                    dto.Period = new Common.Service.Contract.Dto.PeriodDto() { Id = nextper.PeriodId, DateFrom=nextper.PeriodStartDate };
                    dto.UserId = curper.UserId;
                    dto.TargetGroupId = nextper.TargetGrpId;
                    dto.OpenDate = nextper.OpenDate;
                    dto.RepCloseDate = nextper.RepCloseDate;
                    dto.AsmCloseDate = nextper.AsmCloseDate;
                    dto.Status = null;
                }

                var newaction = this.CyclePlanService.GetAvailableActions(dto).FirstOrDefault(x => x.Description != "_SAVE_" && x.Code != null && x.Code.Equals("Generate", StringComparison.InvariantCultureIgnoreCase));
                if (newaction == null)
                {
                    var msg = string.Format("Cannot find Generate action.");
                    Log.Warning(msg);
                    continue;
                }

                // The current period is passed along only when it has a PlanId; otherwise null is
                // sent.
                var iResr = this.CyclePlanService.PerformAction(newaction.Id, dto, curper.PlanId.HasValue ? curper : null);
                res.Add(iResr);
                // The flush is reached only after an action was performed; every earlier skip
                // continues past it.
                UserCyclePlanDao.Flush();
            }

            return res;
        }
    }
}
