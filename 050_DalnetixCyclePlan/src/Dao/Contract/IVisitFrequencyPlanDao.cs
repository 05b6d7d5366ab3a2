/*
 * Data access contract for visit frequency plans, adding a query, FindByDfItemDate, that takes one
 * date.
 */
using System;
using System.Collections.Generic;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.CyclePlan.Dao.Contract
{
    public interface IVisitFrequencyPlanDao : IDao<VisitFrequencyPlan>
    {
        IList<VisitFrequencyPlan> FindByDfItemDate(DateTime date);
    }
}
