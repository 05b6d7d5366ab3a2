/*
 * Product molecule contract adding a list lookup by product id.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IProductMoleculeDao : IDao<ProductMolecule>
	{
		IList<ProductMolecule> FindByProduct(Guid productId);
	}
}
