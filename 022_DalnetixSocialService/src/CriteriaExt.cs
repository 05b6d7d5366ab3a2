/*
 * Adds NHibernate criteria filters that keep an outer row only when a matching active institution,
 * or an active workplace of a person, exists. Either filter can also be narrowed to a set of geo
 * units. Each method builds a correlated detached subquery, joins its Address, and ties it to the
 * outer query through the given property path. It then attaches the subquery with EXISTS and
 * returns the same criteria object, so calls can be chained.
 */
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Social.Service
{
    public static class CriteriaExt
    {
        /// <summary>
        /// property is the outer query's path to an institution id, and the subquery's inst.Id must
        /// equal it. A null or empty geounits list adds no address filter, so any active
        /// institution reached through the Address join matches.
        /// </summary>
        public static ICriteria InstitutionInUserDistrictsExists(this ICriteria q, string property, List<Guid> geounits)
        {
            var _inner = DetachedCriteria.For<Institution>("inst");
            _inner.AddActiveFlag();
            var _alias = _inner.CreateAlias("Address", "Address");
            if (geounits != null && geounits.Any())
            {
                _alias.Add(Restrictions.In("Address.GeoUnit.Id", geounits.ToArray()));
            }
            _inner.Add(Restrictions.EqProperty("inst.Id", property));
            _inner.SetProjection(Projections.Property<Institution>(x => x.Id));
            q.Add(Subqueries.Exists(_inner));
            return q;
        }

        /// <summary>
        /// Same pattern keyed on a workplace's person, with property compared against
        /// wpl.Person.Id. A person passes when at least one active workplace exists, and with a
        /// non-empty geounits list that workplace's address geo unit must be in the list.
        /// </summary>
        public static ICriteria PersonInUserDistrictsExists(this ICriteria q, string property, List<Guid> geounits)
        {
            var _inner = DetachedCriteria.For<Workplace>("wpl");
            _inner.AddActiveFlag();
            var _alias = _inner.CreateAlias("Address", "Address");
            if (geounits != null && geounits.Any())
            {
                _alias.Add(Restrictions.In("Address.GeoUnit.Id", geounits.ToArray()));
            }
            _inner.Add(Restrictions.EqProperty("wpl.Person.Id", property));
            _inner.SetProjection(Projections.Property<Workplace>(x => x.Id));
            q.Add(Subqueries.Exists(_inner));
            return q;
        }
    }
}
