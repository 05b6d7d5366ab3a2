/*
 * Data access contract for user cycle plans: lookups by user, optionally narrowed by date and a
 * list of final state names, or by user and template. It also offers a paged, sorted search,
 * institution and workplace plan rows for a plan and owner, and an explicit flush.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Dalnetix.CyclePlan.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Dao.Contract
{
    public interface IUserCyclePlanDao : IDao<UserCyclePlan>
    {
        IList<UserCyclePlan> FindByUser(Guid userid, DateTime? date = null, List<string> finalSates = null);
        UserCyclePlan FindByUserAndTemplate(Guid user, CyclePlanTemplate plantemplate);
        PagedDataDto<UserCyclePlan> Search(IList<Guid> states, Guid? period, Guid? user, Guid? template, int pageindex, int pagesize, string sortcolumn, SortDirection sortDirection);
        IList<InstitutionPlan> GetPlanForInstitution(Guid planid, Guid owner);
        IList<WorkplacePlan> GetPlanForWorkplace(Guid planid, Guid owner);
        void Flush();
        Task<int> GetTestResultsAsync();
    }
}
