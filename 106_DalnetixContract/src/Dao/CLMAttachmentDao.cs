/*
 * Data access for CLMAttachment rows, which link a contract to a StdQuestionaire, built on
 * HibernateDao with NHibernate criteria and LINQ queries. It finds the questionaires one contract
 * links, the rows for a contract–questionaire pair, and whether a questionaire is linked at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.Criterion;

namespace Dalnetix.Contract.Dao
{
    public class CLMAttachmentDao : HibernateDao<CLMAttachment>, ICLMAttachmentDao
    {
        public IList<StdQuestionaire> ListMediaForContract(Guid contractId)
        {
            // The subquery yields the Questionaire ids of this contract's attachment rows. The
            // outer query returns each matching StdQuestionaire once, even when several rows point
            // to it.
            var criteria = DetachedCriteria.For<CLMAttachment>()
                .AddActiveFlag()
                .Add(Restrictions.Where<CLMAttachment>(x => x.Contract.Id == contractId))
                .SetProjection(Projections.Property("Questionaire.Id"));

            return DoGetSession(true).CreateCriteria<StdQuestionaire>().AddActiveFlag().Add(Subqueries.PropertyIn("Id", criteria)).List<StdQuestionaire>();
        }
  
        public IList<CLMAttachment> ListByPair(Guid contractId, Guid clmId)
        {
            // clmId is compared with Questionaire.Id. All matching rows come back, or an empty
            // list when none match.
            return Query(true).Where(x=> x.Questionaire.Id == clmId && x.Contract.Id == contractId).ToList();
        }

        public bool IsUnderApproval(Guid questionaireId)
        {
            // Counts rows for the questionaire across every contract, so one linking row on any
            // contract is enough to return true.
            var clm = DoGetSession(true)
                .CreateCriteria<CLMAttachment>()
                .AddActiveFlag()
                .Add(Restrictions.Where<CLMAttachment>(x => x.Questionaire.Id == questionaireId))
                .SetProjection(Projections.RowCount()).UniqueResult<int>();
        
            return clm > 0;
        }
        
        /// <summary>
        /// Overridden only to carry the ForceLog attribute; the delete itself is left to the base
        /// method.
        /// </summary>
        [ForceLog("DELETE")]
        public override System.Threading.Tasks.Task DeleteAsync(CLMAttachment entity, System.Threading.CancellationToken cancellationToken = default)
        {
            return base.DeleteAsync(entity, cancellationToken);
        }
    }
}
