/*
 * Product data access contract with a multi-field product search, lookups by sku, name and legal
 * entity, and a next sales id as an int.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IProductDao : IDao<Domain.Product>
	{
		/// <summary>
		/// token takes a SearchToken member such as Inn or Product; piecesInPackage is the only
		/// nullable number among the filters.
		/// </summary>
		IList<ProductProperty> SearchProduct(
			int maxResults,
			Guid geounitId, 
			SearchToken token, 
			string inns,
			string name, 
			int? piecesInPackage, 
			string dosageForm, 
			string dosageFormDetailed,
			string container,
			string alternateName);
		Domain.Product GetBySku(string sku);
		int GetNextSalesId();
		Domain.Product GetByName(string sku);

		IEnumerable<ProductLegalEntity> GetProductLegalEntities(Guid productId, Guid geoUnitId);

		ProductLegalEntity GetProductLegalEntity(Guid productLegalEntityId);
	}
}
