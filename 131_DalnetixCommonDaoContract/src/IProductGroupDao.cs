/*
 * Product group contract returning group ids by item and group keys or for promotion, groups by
 * type key, and group items.
 */
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using System;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IProductGroupDao : IDao<ProductGroup>
	{
		IList<Guid> FindByDFItem(string itemkey, string grpkey, Guid periodid);
		IList<Guid> FindPromotedProductGroups(Guid orgunit, Guid periodid, Guid? grouptype, string search);
		IList<ProductGroup> GetGroupsByTypeKey(string groupTypeKey);
		Guid? GetSeparatedGroupIdForProduct(Guid productId);
		/// <summary>
		/// productId defaults to null, so a call with no arguments passes no product.
		/// </summary>
		IList<ProductGroupItem> ListProductGroupItems(Guid? productId = null);
		IList<ProductGroup> List2();
	}
}
