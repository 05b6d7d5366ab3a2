/*
 * Business object for cost center relation records, built on the generic BaseBO with its value and
 * data object types.
 */
using welvolor.dalnetix.Core.Values.Finance;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Data.Sql.Finance;
using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance
{
    public class CostCenterRelationBO : BaseBO<CostCenterRelationVO, CostCenterRelationDO>
    {
        public CostCenterRelationBO() : base()
        {
        }

        public CostCenterRelationBO(CostCenterRelationVO pVO) : base(pVO)
        {
        }

        public static List<CostCenterRelationVO> List(Guid pCostCenterId)
        {
            // Reads through the shared generic data object instance and returns the relations for
            // the given cost center id.
            return BaseDOgeneric<CostCenterRelationDO, CostCenterRelationVO>.Instance.List(pCostCenterId);
        }
    }
}
