/*
 * Returns the capacity of a target group's period for a user. A null user id falls back to the
 * current user. A null target group id takes the period of the user's active target group;
 * otherwise the id is looked up by user and matched against DfItemId. Either lookup must find a
 * group or the assert fails.
 */
using System;
using Dalnetix.Common.Service.Contract;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Spring.Util;

namespace Dalnetix.Common.Service
{
    public class PlanningService : IPlanningService
    {
        public virtual ISecurityService SecurityService { get; set; }
        public virtual IManageContactDetailService ManageContactDetailService { get; set; }
        public virtual IResolver Resolver { get; set; }

        private ITGCapacityProvider TGCapacityProvider => Resolver.Resolve<ITGCapacityProvider>("TGCapacityProvider");

        [Spring.Transaction.Interceptor.Transaction]
        public virtual Contract.Dto.TargetGroupCapacityDto GetTargetGroupCapacity(Guid? tgid, Guid? userid)
        {
            Guid? periodId;
            userid = userid ?? SecurityService.CurrentUser.Id;
            if (tgid == null)
            {
                var activeTg = ManageContactDetailService.GetActiveTg(userid);
                AssertUtils.ArgumentNotNull(activeTg, "target group");
                periodId = activeTg.PeriodId;
            }
            else
            {
                var targetGroup = ET.TargetGroups.ET[userid.Value].FirstOrDefault(x => x.DfItemId == tgid.Value);
                AssertUtils.ArgumentNotNull(targetGroup, "target group");
                periodId = targetGroup.PeriodId;
            }

            // If the found group's PeriodId is null, .Value throws InvalidOperationException here.
            return TGCapacityProvider.GetCapacity(periodId.Value, userid.Value);
        }
    }
}
