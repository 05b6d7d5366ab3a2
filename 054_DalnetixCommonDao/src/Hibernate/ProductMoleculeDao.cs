/*
 * Returns the active product-molecule records for one product, filtered by the Active flag and by
 * the associated product's ID.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ProductMoleculeDao : HibernateDao<ProductMolecule>, IProductMoleculeDao
    {
        public IList<ProductMolecule> FindByProduct(Guid productId)
        {
                var c = DoGetSession(true).CreateCriteria<ProductMolecule>();
                c.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
                // An unknown productId gives an empty list, not an error.
                c.Add(Restrictions.Where<ProductMolecule>(x=>x.Product.Id==productId));
                return c.List<ProductMolecule>();
        }
    }
}
