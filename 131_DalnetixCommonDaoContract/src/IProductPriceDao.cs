/*
 * Product price contract with price lists, filtered prices, prices valid at a date, and a
 * per-product map of simple price DTOs.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IProductPriceDao : IDao<ProductPrice>
    {
        IList<ProductPrice> FindPriceList(Guid? productid, Guid? pricetype, bool includehistory, DateTime? historyFrom);
        IList<ProductPrice> GetPrices(Guid productId, Guid? geounitId, string currencyCode, Guid priceTypeId);
        IList<ProductPrice> GetAllPrices(Guid productId, DateTime valid);

        /// <summary>
        /// Returns a dictionary from Guid to SimpleProductPriceDto lists for one price type id.
        /// </summary>
        Dictionary<Guid, List<SimpleProductPriceDto>> GetPricesByProduct(Guid priceTypeId);
    }
}
