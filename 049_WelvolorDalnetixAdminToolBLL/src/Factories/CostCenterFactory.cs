/*
 * Maps finance cost-centre value objects from the core layers into the admin tool's CCManager VOs:
 * cost centres, their groups and parent/child relations between cost centres. Each method builds a
 * new VO, copies ids, captions and numbers, and treats DateTime.MinValue/MaxValue validity dates
 * as having no limit.
 */
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using System;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public static class CostCenterFactory
    {
        public static CostCenterVO CreateCostCenterVO(TelsaVio.Core.Values.Finance.CostCenterVO costCenterVO)
        {
            CostCenterVO CCVO = new CostCenterVO();
            // The source Id becomes CostCenterId, Caption becomes Name and No becomes Number.
            CCVO.CostCenterId = costCenterVO.Id;

            if (costCenterVO.Group != null)
                CCVO.GroupId = costCenterVO.Group.Id;

            CCVO.Name = costCenterVO.Caption;
            CCVO.Number = costCenterVO.No;
            // Boundary values mean no limit, so ValidFrom and ValidTo are set only for real dates.
            if (costCenterVO.ValidFrom != DateTime.MinValue)
                CCVO.ValidFrom = costCenterVO.ValidFrom;
            if (costCenterVO.ValidTo != DateTime.MaxValue)
                CCVO.ValidTo = costCenterVO.ValidTo;

            return CCVO;
        }

        public static CostCenterGroupVO CreateCostCenterGroupVO(TelsaVio.Core.Values.Finance.CostCenterGroupVO costCenterGroupVO)
        {
            CostCenterGroupVO CCGVO = new CostCenterGroupVO() { GroupId = costCenterGroupVO.Id, GroupName = costCenterGroupVO.Caption, GroupNumber = costCenterGroupVO.No };
            // The Loaded flag is set to true right after the group's id, caption and number are
            // copied.
            CCGVO.Loaded = true;

            return CCGVO;
        }

        public static CostCenterRelationVO CreateCostCenterRelationVO(welvolor.dalnetix.Core.Values.Finance.CostCenterRelationVO proxyObject)
        {
            CostCenterRelationVO var = new CostCenterRelationVO();
            var.Id = proxyObject.Id;
            var.ParentCCId = proxyObject.ParentCC.Id;
            var.ChildCCId = proxyObject.ChildCC.Id;

            // Either extreme counts as unset for the start date; for example, a ValidFrom equal to
            // MaxValue gives DateValidFrom = null.
            if (proxyObject.ValidFrom != DateTime.MinValue && proxyObject.ValidFrom != DateTime.MaxValue)
                var.DateValidFrom = proxyObject.ValidFrom;
            else
                var.DateValidFrom = null;
            if (proxyObject.ValidTo != DateTime.MinValue && proxyObject.ValidTo != DateTime.MaxValue)
                var.DateValidTo = proxyObject.ValidTo;
            else
                var.ValidTo = null;
            return var;
        }
    }
}
