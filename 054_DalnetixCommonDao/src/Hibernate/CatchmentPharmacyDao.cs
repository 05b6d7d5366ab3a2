/*
 * Lists catchment pharmacy rows with one criteria query built from optional filters. Each supplied
 * argument adds one AND-ed condition, and an argument left null, empty or false adds nothing. A
 * call with no arguments therefore returns all rows that pass AddActiveFlag. Product group,
 * relation type and user detail filters go through joined sub-criteria rather than direct
 * restrictions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.SqlCommand;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;
using FluentNHibernate;
using NHibernate;
using NHibernate.Criterion;
using Spring.Data.NHibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CatchmentPharmacyDao : HibernateDao<CatchmentPharmacy>, ICatchmentPharmacyDao
    {
        public IList<CatchmentPharmacy> CatchmentPharmaciesList(Guid? personId = null, Guid? institutionId = null
            , Guid? cooperativePersonId = null, Guid? cooperativeInstitutionId = null,  Guid? userId = null,Guid? productGroupId = null,DateTime? date = null, string relTypeKey = null, bool getUserDetail = false)
        {
            var criteria = DoGetSession().CreateCriteria<CatchmentPharmacy>();

            criteria.AddActiveFlag();
            // Without a date the validity filter is skipped entirely.
            if (date.HasValue)
                criteria.AddValidityFilter(date.Value);
            if(userId.HasValue)
                criteria.Add(Restrictions.Where<CatchmentPharmacy>(x => x.User.Id == userId.Value));
            if (personId.HasValue)
                criteria.Add(Restrictions.Where<CatchmentPharmacy>(x => x.Person.Id == personId.Value));
            if (institutionId.HasValue)
                criteria.Add(Restrictions.Where<CatchmentPharmacy>(x => x.Institution.Id == institutionId.Value));
            if (cooperativePersonId.HasValue)
                criteria.Add(Restrictions.Where<CatchmentPharmacy>(x => x.CooperativePerson.Id == cooperativePersonId.Value));
            if (cooperativeInstitutionId.HasValue)
                criteria.Add(Restrictions.Where<CatchmentPharmacy>(x => x.CooperativeInstitution.Id == cooperativeInstitutionId.Value));
            // Product group and relation type are matched on the joined entity's Id or Key.
            // Because these are inner joins, a row with no product group or type can't match.
            if (productGroupId.HasValue)
                criteria.CreateSubCriteria<CatchmentPharmacy>(x => x.ProductGroup, JoinType.InnerJoin)
                  .Add(Restrictions.Where<ProductGroup>(x => x.Id == productGroupId));
            if (!string.IsNullOrEmpty(relTypeKey))
                criteria.CreateSubCriteria<CatchmentPharmacy>(x => x.Type, JoinType.InnerJoin)
                    .Add(Restrictions.Where<DramerexType>(x => x.Key == relTypeKey));
            // When set, Person and CooperativePerson must both join to their Users collections
            // with inner joins, so a row lacking users on either side is excluded. No restriction
            // is put on the users themselves.
            if (getUserDetail)
            {
                criteria.CreateSubCriteria<CatchmentPharmacy>(x => x.CooperativePerson, JoinType.InnerJoin)
                    .CreateSubCriteria<Person>(x => x.Users, JoinType.InnerJoin);

                criteria.CreateSubCriteria<CatchmentPharmacy>(x => x.Person, JoinType.InnerJoin)
                     .CreateSubCriteria<Person>(x => x.Users, JoinType.InnerJoin);
            }

            return criteria.List<CatchmentPharmacy>();
        }
    }
}
