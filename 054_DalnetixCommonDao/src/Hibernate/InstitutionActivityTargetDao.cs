/*
 * Provides data access for institution-related records: a detached subquery of activity ids for
 * institution activity targets, attachment lookups, and institution chain relations. Every query
 * keeps to rows with an active Flag, and the chain queries also pass the validity filter.
 * InstitutionChainDao's Save maps incoming values onto a new or loaded entity, filling a missing
 * relation type from a RelationType cached on first use and looked up by TypeKey. SaveAsync routes
 * through the same Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class InstitutionActivityTargetDao : HibernateDao<InstitutionActivityTarget>, IInstitutionActivityTargetDao
    {
        /// <summary>
        /// These are the properties that search terms are matched against; the Institution alias
        /// created below makes this path resolvable.
        /// </summary>
        private static readonly string[] m_ilikeprops = { "Institution.PrintName" };

        /// <summary>
        /// Returns the criteria as object so callers can use it as a subquery of Activity ids; no
        /// session is involved until they do.
        /// </summary>
        public static object GetInstitutionActivityTargetSubQuery(Guid? targetid, string search, string collate = null)
        {
            DetachedCriteria crit = DetachedCriteria.For<InstitutionActivityTarget>()
                .Add(Restrictions.Eq("Flag", ObjectState.Active));

            if (targetid.HasValue)
            {
                crit.Add(Restrictions.Where<InstitutionActivityTarget>(x => x.Institution.Id == targetid));
                
            }

            crit.SetProjection(Projections.Property<InstitutionActivityTarget>(x => x.Activity.Id));
            crit.CreateAlias("Institution", "Institution");

            var splits = QueryHelper.ParseSearchText(search);
            if (splits != null)
            {
                // Each term adds its own Like restriction, and criteria restrictions combine with
                // AND, so "a b" keeps only targets whose institution print name contains both a
                // and b.
                foreach (string split in splits)
                {
                    crit.Add(QueryHelper.Like(m_ilikeprops, split, MatchMode.Anywhere, collate));
                }
            }
            return crit;
        }

    }

    public class InstitutionAttachmentDao : HibernateDao<InstitutionAttachment>, IInstitutionAttachmentDao
    {
        public IList<InstitutionAttachment> Search(Guid? id, DataOwnerInfo dataownerfilter = null)
        {
            ICriteria crit = DoGetSession().CreateCriteria<InstitutionAttachment>();
            crit.Add(Restrictions.Eq("Flag", ObjectState.Active));

            if (id.HasValue)
            {
                crit.Add(Restrictions.Eq("InstitutionId", id.Value));

            }
            // Owner filtering applies only when a filter with roles is given; the OwnerId must
            // then appear among the ids the data-owner subquery returns.
            if(dataownerfilter != null && dataownerfilter.HasRoles)
            {
                var subcrit = DataOwnerCacheDao.GetDataOwnerSubQuery(dataownerfilter.Watcher, dataownerfilter.Roles);
                crit.Add(Subqueries.PropertyIn(nameof(InstitutionAttachment.OwnerId), subcrit));
            }
            return crit.List<InstitutionAttachment>();
        }

        public InstitutionAttachment FindByAttId(Guid id)
        {
            ICriteria crit = DoGetSession().CreateCriteria<InstitutionAttachment>();
            crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // Looks up by the binary data id rather than the attachment's own Id; UniqueResult
            // expects at most one active match.
            crit.Add(Restrictions.Eq("BinaryDataId", id));
            return crit.UniqueResult<InstitutionAttachment>();
        }
    }
    public class InstitutionChainDao : HibernateDao<InstitutionChain>, IInstitutionChainDao
    {
        internal const string TypeKey = "ACHAINPROVIDERBMEMBE";
        RelationType _relType;

        public IList<InstitutionChain> GetChainProvider(Guid institutionId)
        {
            ICriteria crit = Session.CreateCriteria<InstitutionChain>()
                .AddValidityFilter()
                .AddActiveFlag()
                .SetFetchMode("Chain", FetchMode.Eager);
                crit.Add(Restrictions.Where<InstitutionChain>(x => x.ChainMember.Id == institutionId));
               

            return crit.List<InstitutionChain>();
        }
        public IList<InstitutionChain> GetChainProviders(string[] idno1s)
        {
            ICriteria crit = Session.CreateCriteria<InstitutionChain>()
                .AddValidityFilter()
                .AddActiveFlag()
                .SetFetchMode("Chain", FetchMode.Eager)
                .Add(Restrictions.In(Projections.Property("ChainMember.Id"), idno1s));

            return crit.List<InstitutionChain>();
        }

        RelationType RelType
        {
            get
            {
                // The value is fetched once per DAO instance and then reused; First throws if no
                // active RelationType has the key.
                if (_relType == null)
                {
                    _relType = Session.Query<RelationType>()
                    .Where(t => t.Key == TypeKey)
                    .AddActiveFlag().First();
                }
                return _relType;
            }
        }

        [Spring.Transaction.Interceptor.Transaction]
        public override Task<InstitutionChain> SaveAsync(InstitutionChain entity, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Runs the synchronous Save and wraps its result in an already completed task, so none
            // of the work runs asynchronously.
            return Task.FromResult(this.Save(entity));
        }

        [Spring.Transaction.Interceptor.Transaction]
        public override InstitutionChain Save(InstitutionChain entity)
        {
            // A Guid.Empty Id means a new entity; otherwise the stored entity is loaded and
            // overwritten field by field.
            var chain = entity.Id == Guid.Empty
                ? new InstitutionChain()
                : Find(entity.Id);

            chain.Adddate = entity.Adddate;
            chain.Adduser = entity.Adduser;
            chain.Flag = entity.Flag;
            chain.Id = entity.Id;
            // Navigation ids take priority: for an entity with Chain set and a different IdA,
            // Chain's id is stored as IdA.
            chain.IdA = entity.Chain?.Id ?? entity.IdA;
            chain.IdB = entity.ChainMember?.Id ?? entity.IdB;
            chain.RelType = entity.RelType ?? RelType;
            chain.Origin = entity.Origin;
            chain.Primary = entity.Primary;
            chain.Sorder = entity.Sorder;
            chain.ValidFrom = entity.ValidFrom;
            chain.ValidTo = entity.ValidTo;

            return base.Save(chain);
        }
    }
}
