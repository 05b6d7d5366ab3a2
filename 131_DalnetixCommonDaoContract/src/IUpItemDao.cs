/*
 * UpItem contract with item lookups by target, item, groups or key, and UpValue lookups by id or
 * by profile and value.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IUpItemDao : IDao<UpItem>
	{
		IList<UpItem> GetItems(Guid? targetId, Guid? itemId, IList<Guid> allowedgroups = null);
		IList<UpItem> GetItems(List<Guid> groups);
		UpValue GetValue(Guid? valueId);
		IList<UpValue> FindByValue(Guid profileId, string value);

		UpItem FindByKey(string groupType, string key);

		/// <summary>
		/// Only grps is required; the target, date, key lists, collate and filtered keys all
		/// default to null.
		/// </summary>
		IList<UpItem> FindByGroups(IList<Guid> grps, Guid? targetid = null, DateTime? date = null, IList<string> allowedkeys = null, IList<string> allowedgroupkeys = null, string collate = null, IList<string> filteredkeys = null);
    }
}
