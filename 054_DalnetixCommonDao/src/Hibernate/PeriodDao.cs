/*
 * Reads active periods that are tied to org units through the PeriodOrgUnits association with
 * relation type key REL_GENERAL_PERIOD. FindCurrentPeriodForOrgUnit takes the single period
 * covering today for one unit. ListPeriodsForOrgUnit also accepts links to the unit's active
 * direct parents from OrgUnitDao.GetTreeParentCriteria, plus an optional date. ListPeriods filters
 * by period type key alone.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate;

public class PeriodDao : HibernateDao<Period>, IPeriodDao
{
    /// <summary>
    /// Finds the current period for org unit.
    /// </summary>
    /// <param name="orgunit">The orgunit.</param>
    public Period FindCurrentPeriodForOrgUnit(Guid orgunit)
    {
        // Today's date at midnight, passed through ToUtcDate before it is compared with the period
        // bounds.
        DateTime date = DateTime.Now.Date.ToUtcDate();
        
        ICriteria plc = DoGetSession(true).CreateCriteria<Period>();
        plc.Add(Restrictions.Where<Period>(x => x.Flag == ObjectState.Active));
        // Both bounds are inclusive, so a period that ends today still counts.
        plc.Add(Restrictions.Where<Period>(x => x.DateFrom <= date && x.DateTo >= date));
        
        // Restrictions added to sc filter the linked rows, while plc still returns Period roots.
        ICriteria sc = plc.CreateCriteria("PeriodOrgUnits");
        sc.CreateCriteria("RelationType").Add(Restrictions.Where<DramerexType>(x => x.Key == "REL_GENERAL_PERIOD"));
        sc.Add(Restrictions.Where<PersonOrgUnit>(x => x.OrgUnit.Id == orgunit));
        sc.Add(Restrictions.Where<PersonOrgUnit>(x => x.Flag == ObjectState.Active));

        // UniqueResult returns null when no period matches and throws when more than one does.
        return plc.UniqueResult<Period>();
    }

    /// <summary>
    /// Lists the periods for org unit.
    /// </summary>
    /// <param name="orgunit">The orgunit.</param>
    /// <param name="date">The date.</param>
    public IList<Period> ListPeriodsForOrgUnit(Guid orgunit, DateTime? date = null)
    {
        ICriteria plc = DoGetSession(true).CreateCriteria<Period>();
        plc.Add(Restrictions.Where<Period>(x => x.Flag == ObjectState.Active));
        
        // Without a date, periods of any range are returned.
        if(date.HasValue)
        {
            plc.Add(Restrictions.Where<Period>(x => x.DateFrom <= date.Value && x.DateTo >= date.Value));
        }

        ICriteria sc = plc.CreateCriteria("PeriodOrgUnits");
        sc.CreateCriteria("RelationType").Add(Restrictions.Where<DramerexType>(x => x.Key == "REL_GENERAL_PERIOD"));
        
        // The disjunction accepts a link either to the unit itself or to any unit that the tree
        // subquery lists as its parent.
        Disjunction des = Restrictions.Disjunction();
        
        des.Add(Restrictions.Where<PersonOrgUnit>(x => x.OrgUnit.Id == orgunit));
        des.Add(Subqueries.PropertyIn("OrgUnit.Id", OrgUnitDao.GetTreeParentCriteria(orgunit)));

        sc.Add(des);
        sc.Add(Restrictions.Where<PersonOrgUnit>(x => x.Flag == ObjectState.Active));

        return plc.List<Period>();
    }

    /// <summary>
    /// Lists the periods.
    /// </summary>
    /// <param name="periodType">Type of the period.</param>
    [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
    public IList<Period> ListPeriods(string periodType)
    {
        ICriteria plc = DoGetSession(true).CreateCriteria<Period>();
        plc.Add(Restrictions.Eq("Flag", ObjectState.Active));
        // Joins PeriodType and matches its Key exactly against periodType.
        plc.CreateCriteria("PeriodType").Add(Restrictions.Eq("Key", periodType));
        return plc.List<Period>();
    }
    
}
