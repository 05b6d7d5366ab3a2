/*
 * Assigns one expense diary period to one OrgUnitVO under the sync name EDPeriodOrgUnit. Both
 * references are null until set, and the period type is the TelsaVio PeriodVO, named in full.
 */
using System;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class EDPeriodOrgUnitVO : BaseVO
    {
        public override string SyncName
        {
            get { return "EDPeriodOrgUnit"; }
        }

        public TelsaVio.Core.Values.Finance.ExpenseDiary.PeriodVO EDPeriod { get; set; }

        public OrgUnitVO OrgUnit { get; set; }

        public EDPeriodOrgUnitVO()
        {
        }

        public EDPeriodOrgUnitVO(Guid pId)
        {
            Id = pId;
        }
    }
}
