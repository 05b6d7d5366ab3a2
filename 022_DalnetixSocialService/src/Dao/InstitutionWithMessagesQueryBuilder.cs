/*
 * Builds a detached NHibernate query that yields the Institution value of each active message
 * relation whose message is published and passes the validity filter at the current time. It can
 * be limited to chosen announcement ids. With the unread option it adds a correlated NOT EXISTS
 * subquery against the current user's active message results for the same institution and message.
 * The caller executes the returned criteria; nothing runs here.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Security.Service.Contract;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using Spring.Data.NHibernate;
using System.Data;
using System.Linq;

namespace Dalnetix.Social.Service.Dao
{
    public class InstitutionWithMessagesQueryBuilder : IDetachedCriteriaBuilder
    {
        public ISecurityService SecurityService { get; set; }

        public DetachedCriteria BuildDetachedCriteria(object data)
        {
            // A null or non-matching argument fails the is check and throws, so searchData is not
            // null past that point.
            var searchData = data as InstitutionAnnouncementSearchDto;
            if (!(data is InstitutionAnnouncementSearchDto))
            {
                throw new ArgumentException("InstitutionAnnouncementSearchDto expected.");
            }

            var selectedAnnouncementIds = searchData.SelectedAnnouncementIds;

            // The alias rel is referenced by the subquery's EqProperty calls, so renaming it
            // breaks the correlation.
            var criteria = DetachedCriteria.For<Domain.MessageRelation>("rel");
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.IsNotNull("Institution"));
            // A null or empty id list means no restriction by announcement.
            if (selectedAnnouncementIds != null && selectedAnnouncementIds.Any())
            {
                criteria.Add(Restrictions.In("Message.Id", selectedAnnouncementIds));
            }

            var messageCriteria = criteria.CreateCriteria("Message");
            // DateTime.Now is taken when the criteria is built, not when it is executed.
            messageCriteria.AddValidityFilter(DateTime.Now, false);
            messageCriteria.Add(Restrictions.Eq("Published", true));

            if (searchData.OnlyInstitutionsWithUnreadAnnouncements)
            {
                var subCriteria = DetachedCriteria.For<Domain.MessageResult>("res");
                subCriteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
                subCriteria.Add(Restrictions.EqProperty("res.InstitutionId", "rel.Institution"));
                subCriteria.Add(Restrictions.EqProperty("res.Message.Id", "rel.Message.Id"));
                // The current user's id is read while the criteria is built, so SecurityService
                // and its CurrentUser must be available whenever the unread option is set.
                subCriteria.Add(Restrictions.Where<Domain.MessageResult>(x => x.UserId == SecurityService.CurrentUser.Id));
                subCriteria.SetProjection(Projections.Property<Domain.MessageResult>(x => x.InstitutionId));
                criteria.Add(Subqueries.NotExists(subCriteria));
            }

            // Each matching relation gives one row, so an institution linked to several qualifying
            // messages can appear more than once.
            criteria.SetProjection(Projections.Property<Domain.MessageRelation>(x => x.Institution));
            return criteria;
        }
    }
}
