using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace Dalnetix.Contract.Dao.Hibernate
{
    /// <summary>
    /// Data Access Object class for CoAttachment
    /// </summary>
    public class CoAttachmentDao : Core.Dao.Hibernate.HibernateDao<Contract.Domain.CoAttachment>,
                                Contract.ICoAttachmentDao
    {
        /// <summary>
        /// Gets Attachments based on the contract Id, can also return dependant contracts included
        /// </summary>
        /// <param name="contractId">Guid of contract that is requested</param>
        /// <param name="withDependant">Boolean that decides if dependant contracts atachments are also returned</param>
        /// <returns> a list with attachemnts found</returns>
        /// <seealso cref="Dalnetix.Contract.Dao.Contract.ICoAttachmentDao"/>
        /// <seealso cref="Dalnetix.Contract.Dao.Contract.Domain.CoAttachment"/>
        /// <seealso cref="Dalnetix.Contract.Dao.Contract.Domain.ContractDomain"/>
        public IEnumerable<Dalnetix.Contract.Dao.Contract.Domain.CoAttachment> SearchWithDependantContracts(System.Guid contractId, bool withDependant = true)
        {
            // Only rows passing AddActiveFlag are returned, so inactive attachments never appear
            // even when their contract matches.
            var criteria = DoGetSession(true).CreateCriteria<CoAttachment>()
                                         .AddActiveFlag();

            // The alias "Contract" is what lets the restrictions below reach into the contract's
            // Id and ParentContract.Id.
            var aliasCriteria = criteria.CreateAlias("Contract", "Contract");


            // The OR group holds the contract's own attachments, plus its children's when
            // withDependant is set.
            var orArray = NHibernate.Criterion.Restrictions.Disjunction();

            orArray.Add(NHibernate.Criterion.Restrictions.Eq("Contract.Id", contractId));

            if (withDependant)
            {
                // This reaches only contracts whose direct parent is contractId; grandchildren of
                // that contract are not matched.
                orArray.Add(NHibernate.Criterion.Restrictions.Eq("Contract.ParentContract.Id", contractId));
            }

            aliasCriteria.Add(orArray);

            return aliasCriteria.List<Dalnetix.Contract.Dao.Contract.Domain.CoAttachment>();
        }


        /// <summary>
        /// Only the contract's own attachments count here, never those of dependent contracts.
        /// </summary>
        public bool HasAttachments(System.Guid contractId)
        {
          var criteria = DoGetSession(true).CreateCriteria<CoAttachment>()
                                       .AddActiveFlag();

            var aliasCriteria = criteria.CreateAlias("Contract", "Contract");

            var orArray = NHibernate.Criterion.Restrictions.Disjunction();

            orArray.Add(NHibernate.Criterion.Restrictions.Eq("Contract.Id", contractId));

            aliasCriteria.Add(orArray);

            // Every matching row is loaded just to test for one; a contract with no active
            // attachments gives false.
            return aliasCriteria.List<object>().Count() > 0;
        }


        /// <summary>
        /// Override base method to log attachment deleting
        /// </summary>
        /// <param name="entity">Attachment to delete</param>
        [ForceLog("DELETE")] 
        public override void Delete(CoAttachment entity)
        {
            base.Delete(entity);
        }
    }
}
