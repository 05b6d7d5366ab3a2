/*
 * Builds a detached query that yields the Person value of each active message relation whose
 * message is published and valid at build time. It can be limited to selected announcement ids.
 * With OnlyWithUnreadAnnouncements, a correlated NOT EXISTS subquery drops relations for which the
 * current user already has an active message result for the same person and message. It parallels
 * the institution builder, differing only in the DTO type and the Person column.
 */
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
using System;

namespace Dalnetix.Social.Service.Dao
{
    public class PersonWithMessagesQueryBuilder : IDetachedCriteriaBuilder
    {
        public ISecurityService SecurityService { get; set; }

        public DetachedCriteria BuildDetachedCriteria(object data)
        {
            // A null argument or one of another type fails the is check and throws
            // ArgumentException, so searchData is not null afterwards.
            var searchData = data as CustomerAnnouncementSearchDto;
            if (!(data is CustomerAnnouncementSearchDto))
            {
                throw new ArgumentException("CustomerAnnouncementSearchDto expected.");
            }

            var selectedAnnouncementIds = searchData.SelectedAnnouncementIds;

            var criteria = DetachedCriteria.For<Domain.MessageRelation>("rel");
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.IsNotNull("Person"));
            if (selectedAnnouncementIds != null && selectedAnnouncementIds.Any())
            {
                criteria.Add(Restrictions.In("Message.Id", selectedAnnouncementIds));
            }

            var messageCriteria = criteria.CreateCriteria("Message");
            // DateTime.Now is fixed when the criteria is built, not when it runs.
            messageCriteria.AddValidityFilter(DateTime.Now, false);
            messageCriteria.Add(Restrictions.Eq("Published", true));

            if (searchData.OnlyWithUnreadAnnouncements)
            {
                var subCriteria = DetachedCriteria.For<Domain.MessageResult>("res");
                subCriteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
                // These two EqProperty calls tie the subquery to the outer rel row; the projected
                // column only has to exist for NOT EXISTS.
                subCriteria.Add(Restrictions.EqProperty("res.PersonId", "rel.Person"));
                subCriteria.Add(Restrictions.EqProperty("res.Message.Id", "rel.Message.Id"));
                // The current user's id is read while building, so SecurityService must be set
                // when the unread option is on.
                subCriteria.Add(Restrictions.Where<Domain.MessageResult>(x => x.UserId == SecurityService.CurrentUser.Id));
                subCriteria.SetProjection(Projections.Property<Domain.MessageResult>(x => x.PersonId));
                criteria.Add(Subqueries.NotExists(subCriteria));
            }

            // No distinct projection is set, so one person can appear once per qualifying
            // relation.
            criteria.SetProjection(Projections.Property<Domain.MessageRelation>(x => x.Person));
            return criteria;
        }
    }
}
