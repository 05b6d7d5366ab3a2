/*
 * Runs criteria queries for Message entities that join through the Relations collection and keep
 * only active messages and active relations. The filtered search behind SearchBy and SearchByAsync
 * is assembled in GetSearchCriteriaInt and executed either synchronously or asynchronously. Two
 * further searches select messages by institution or person within a date range, or by customers
 * in given geographic units. Every query ends with a distinct-root transformer because the join
 * yields one row per matching relation.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Social.Service.Dao.Contract;
using Dalnetix.Social.Service.Domain;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Transform;

namespace Dalnetix.Social.Service.Dao
{
    public class MessageDao : HibernateDao<Message>, IMessageDao
    {
        public IList<Message> SearchBy(Guid userid, Guid? usertype, IList<Guid> bu, Guid? application, Guid? institutionid, Guid? personid, Guid allapps, DateTime validity, string readedflag = null, List<Guid> institutionListIds = null, List<Guid> personListIds = null, Guid? messageId = null)
        {
            // Passes messageId through; SearchByAsync has no such parameter and so never narrows
            // the search to a single message.
            return GetSearchCriteriaInt(userid, usertype, bu, application, institutionid, personid, allapps, validity, readedflag, institutionListIds, personListIds, messageId).List<Message>();
        }

        public async Task<IList<Message>> SearchMessagesForInstitutionOrPersonAsync(Guid? institutionid, Guid? personid, DateTime from, DateTime to)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<Message>("Message")
                                                                       .Add(Restrictions.Eq("Flag", ObjectState.Active));

            // CreateCriteria on Relations is an inner join, so messages without an active relation
            // are not returned.
            ICriteria messageRelation = criteria.CreateCriteria("Relations")
                .Add(Restrictions.Eq("Flag", ObjectState.Active));


            // When both ids are given, the person restriction wins. When neither is given, no
            // relation restriction is added.
            AbstractCriterion rel = null;
            if (institutionid.HasValue)
                rel = Restrictions.Eq("Institution", institutionid);
            if (personid.HasValue)
                rel = Restrictions.Eq("Person", personid);

            if (rel != null)
                messageRelation.Add(rel);

            criteria.AreDateRangesIntersecting(from, to);

            // Collapses the one-row-per-relation result into distinct Message instances after the
            // rows are read.
            criteria.SetResultTransformer(Transformers.DistinctRootEntity);
            return await criteria.ListAsync<Message>().ConfigureAwait(false);
        }

        public IList<Message> SearchByUserCustomers(DateTime validity, List<Guid> geounits, bool filterByTag, string customerType = "institution")
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<Message>("Message");
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            // The alias rel is what the district helpers receive as rel.Institution or rel.Person.
            ICriteria messageRelation = criteria.CreateCriteria("Relations", "rel");
            messageRelation.Add(Restrictions.Eq("Flag", ObjectState.Active));

            // The comparison is exact and case-sensitive: any other value, null included, takes
            // the person branch.
            if (customerType == "institution")
            {
                messageRelation.InstitutionInUserDistrictsExists("rel.Institution", geounits);
            }
            else
            {
                messageRelation.PersonInUserDistrictsExists("rel.Person", geounits);
            }

            criteria.AddValidityFilter(validity);

            criteria.SetResultTransformer(Transformers.DistinctRootEntity);

            return criteria.List<Message>();
        }

        public async Task<IList<Message>> SearchByAsync(Guid userid, Guid? usertype, IList<Guid> bu, Guid? application, Guid? institutionid, Guid? personid, Guid allapps, DateTime validity, string readedflag = null, List<Guid> institutionListIds = null, List<Guid> personListIds = null)
        {
            return await GetSearchCriteriaInt(userid, usertype, bu, application, institutionid, personid, allapps, validity, readedflag, institutionListIds, personListIds).ListAsync<Message>().ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the search but does not execute it, so SearchBy and SearchByAsync share the same
        /// filters. Both Message and its Relations join are restricted to active rows.
        /// </summary>
        private ICriteria GetSearchCriteriaInt(Guid userid, Guid? usertype, IList<Guid> bu, Guid? application, Guid? institutionid, Guid? personid, Guid allapps, DateTime validity, string readedflag, List<Guid> institutionListIds, List<Guid> personListIds, Guid? messageId = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<Message>("Message");
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            ICriteria messageRelation = criteria.CreateCriteria("Relations");
            messageRelation.Add(Restrictions.Eq("Flag", ObjectState.Active));

            AbstractCriterion criterion2 = null;
            // All parts of criterion2 are added to the relation join as one expression, so a
            // single relation row must satisfy every part together. A null User lets the relation
            // apply to any user.
            criterion2 = Restrictions.IsNull("User") | Restrictions.Eq("User", userid);

            // A null or empty unit list skips the OrgUnit check entirely instead of demanding a
            // match.
            if (bu != null && bu.Count > 0)
            {
                criterion2 &= (Restrictions.IsNull("OrgUnit") | Restrictions.In("OrgUnit", bu.ToArray()));
            }

            if (usertype.HasValue)
            {
                criterion2 &= (Restrictions.IsNull("Type") | Restrictions.Eq("Type", usertype.Value));
            }

            // The target is chosen by precedence: institution list, then person list, then single
            // institution, then single person. Otherwise only relations with neither institution
            // nor person qualify. Example: an empty institutionListIds with personid set falls
            // through to the Person equality.
            if (institutionListIds != null && institutionListIds.Count > 0)
            {
                criterion2 &= Restrictions.In("Institution", institutionListIds.ToArray());
            }
            else if (personListIds != null && personListIds.Count > 0)
            {
                criterion2 &= Restrictions.In("Person", personListIds.ToArray());
            }
            else if (institutionid.HasValue)
            {
                criterion2 &= Restrictions.Eq("Institution", institutionid.Value);
            }
            else if (personid.HasValue)
            {
                criterion2 &= Restrictions.Eq("Person", personid.Value);
            }
            else
            {
                criterion2 &= Restrictions.IsNull("Institution") & Restrictions.IsNull("Person");
            }

            // Guid.Empty is treated like no value, so it does not narrow the result to one
            // message.
            if (messageId.HasValue && messageId != Guid.Empty)
            {
                criteria.Add(Restrictions.Eq("Id", messageId));
            }

            messageRelation.Add(criterion2);

            if (application.HasValue)
            {
                // Passes messages with no application, the requested one, or the allapps id.
                criteria.Add(Restrictions.IsNull("Application.Id") | Restrictions.Eq("Application.Id", application.Value) | Restrictions.Eq("Application.Id", allapps));
            }

            criteria.AddValidityFilter(validity);

            // The subquery runs only when readedflag is given, and compares Key against that value.
            if (!string.IsNullOrEmpty(readedflag))
            {
                // The subquery is not correlated. It collects every message id for which this user
                // has an active result with that key, and PropertyNotIn then drops those messages.
                DetachedCriteria subquery =
                    DetachedCriteria.For<Domain.MessageResult>().Add(Restrictions.Eq("Flag", ObjectState.Active))
                        .Add(Restrictions.Where<Domain.MessageResult>(x => x.UserId == userid && x.Key == readedflag))
                        .SetProjection(Projections.Distinct(Projections.Property<Domain.MessageResult>(x => x.Message.Id)));
                criteria.Add(Subqueries.PropertyNotIn("Id", subquery));
            }

            criteria.SetResultTransformer(Transformers.DistinctRootEntity);
            return criteria;
        }
    }
}
