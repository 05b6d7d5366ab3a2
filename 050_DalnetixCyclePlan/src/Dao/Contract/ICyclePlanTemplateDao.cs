/*
 * Data access contract for cycle plan templates, adding lookup by period id.
 */
using Dalnetix.Core.Dao;
using Dalnetix.CyclePlan.Domain;

namespace Dalnetix.CyclePlan.Dao.Contract
{
    public interface ICyclePlanTemplateDao : IDao<CyclePlanTemplate>
    {
        CyclePlanTemplate FindByPeriod(System.Guid period);
    }
}
