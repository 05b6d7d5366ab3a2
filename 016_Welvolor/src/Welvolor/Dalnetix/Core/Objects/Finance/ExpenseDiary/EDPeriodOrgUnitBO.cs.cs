/*
 * Business object for expense diary period org unit records that adds two static lookups by period
 * id on top of BaseBO.
 */
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;
using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;

public class EDPeriodOrgUnitBO : BaseBO<EDPeriodOrgUnitVO, EDPeriodOrgUnitDO>
{
    public static List<EDPeriodOrgUnitVO> findByEDPeriod(Guid EDPeriodID)
    {
        return EDPeriodOrgUnitDO.Instance.findByEDPeriod(EDPeriodID);
    }

    /// <summary>
    /// Uses the same period filter as findByEDPeriod, but calls the data object's with-details
    /// query.
    /// </summary>
    public static List<EDPeriodOrgUnitVO> findByEDPeriodWithDetails(Guid EDPeriodID)
    {
        return EDPeriodOrgUnitDO.Instance.findByEDPeriodWithDetails(EDPeriodID);
    }
}
