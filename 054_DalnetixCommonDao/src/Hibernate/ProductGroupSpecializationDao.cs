/*
 * Looks up the active product-group links for one specialization, using a criteria query on the
 * inherited session.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ProductGroupSpecializationDao : HibernateDao<ProductGroupSpecialization>, IProductGroupSpecializationDao
    {
        public IList<ProductGroupSpecialization> FindBySpecialization(Guid specid)
        {
                var c = DoGetSession(true)
                    .CreateCriteria<ProductGroupSpecialization>()
                    .Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));

                // Compares the ID of the associated specialization; a specid that matches nothing
                // yields an empty list.
                c.Add(Restrictions.Where<ProductGroupSpecialization>(x => x.Specialization.Id == specid));


                return c.List<ProductGroupSpecialization>();
        }
    }
}
