/*
 * Looks up products and their legal entities and hands out the next product sales number. Searches
 * run a named query whose two-column rows become key-value pairs, and single lookups take the
 * first active product by Sap code or by Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.ExpressionTree;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Dao.Hibernate
{
	using Product = Dalnetix.Common.Domain.Product;

	public class ProductDao : HibernateDao<Product>, IProductDao
	{
		[Transaction(ReadOnly = true)]
		public IList<ProductProperty> SearchProduct(int maxResults, 
													Guid geounitId, 
													SearchToken token, 
													string inns,
													string name, 
													int? piecesInPackage, 
													string dosageForm, 
													string dosageFormDetailed, 
													string container, 
													string alternateName)
		{
			// maxResults goes to the named query as a parameter, not through SetMaxResults. Each
			// row must hold strings or nulls at positions 0 and 1, or the casts throw.
			return DoGetSession(true)
				.GetNamedQuery("SearchProduct")
				.SetParameter("geounitid", geounitId)
				.SetParameter("entitytoken", token.ToString())
				.SetParameter("inns", inns)
				.SetParameter("name", name)
				.SetParameter("pieces", piecesInPackage)
				.SetParameter("dosageform", dosageForm)
				.SetParameter("dosageformdetailed", dosageFormDetailed)
				.SetParameter("container", container)
				.SetParameter("alternateName", alternateName)
				.SetParameter("maxResults", maxResults).List<object[]>().Select(obj => new ProductProperty { Key = (string)obj[0], Value = (string)obj[1] }).ToList();
		}

		public int GetNextSalesId()
		{
			// UPDLOCK and HOLDLOCK keep the read range locked until the surrounding transaction
			// ends, so a concurrent caller making the same read waits instead of seeing the same
			// maximum.
			var scalar = DoGetSession(true).CreateSQLQuery("SELECT MAX(ID_5000_PRODUCT) FROM T0600_PRODUCT WITH (UPDLOCK, HOLDLOCK)").UniqueResult();
			// A null result, as with no rows, gives 1; a maximum of 41 gives 42.
			return (scalar == null ? 0 : Convert.ToInt32(scalar)) + 1;
		}

		[Transaction(ReadOnly = true)]
		public Product GetBySku(string sku)
		{
			// Matches active products whose Sap equals sku. No order is set, so FirstOrDefault
			// takes whichever match comes first, or null when there is none.
			var criteria = DoGetSession(true).CreateCriteria<Product>().Add(Restrictions.Eq("Flag", ObjectState.Active));
			criteria.Add(Restrictions.Where<Product>(x => x.Sap == sku));
			return criteria.List<Product>().FirstOrDefault();
		}

		[Transaction(ReadOnly = true)]
		public Product GetByName(string sku)
		{
			var criteria = DoGetSession(true).CreateCriteria<Product>().Add(Restrictions.Eq("Flag", ObjectState.Active));
			criteria.Add(Restrictions.Where<Product>(x => x.Name == sku));
			return criteria.List<Product>().FirstOrDefault();
		}

		[Transaction(ReadOnly = true)]
		public IEnumerable<ProductLegalEntity> GetProductLegalEntities(Guid productId, Guid geoUnitId) 
		{
			var criteria = DoGetSession(true).CreateCriteria<ProductLegalEntity>().Add(Restrictions.Eq("Flag", ObjectState.Active));
			// The second alternative compares the argument with Guid.Empty, so an empty geoUnitId
			// lets the product's legal entities in any geo unit through.
			criteria.Add(Restrictions.Where<ProductLegalEntity>(x => x.Product.Id == productId && (x.GeoUnit.Id == geoUnitId || geoUnitId == Guid.Empty)));
			return criteria.List<ProductLegalEntity>();
		}

		[Transaction(ReadOnly = true)]
		public ProductLegalEntity GetProductLegalEntity(Guid productLegalEntityId)
		{
			// There is no Flag filter here, so inactive entities are found too; Single throws when
			// there is no row or more than one.
			var criteria = DoGetSession(true).CreateCriteria<ProductLegalEntity>();
			criteria.Add(Restrictions.Where<ProductLegalEntity>(x => x.Id == productLegalEntityId));
			return criteria.List<ProductLegalEntity>().ToList().Single();
		}
	}
}
