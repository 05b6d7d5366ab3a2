/*
 * Search config contract listing configs by user id or by several org unit ids, each with a type
 * id and an optional validity date.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface ISearchConfigDao : IDao<SearchConfig>
	{
		IList<SearchConfig> ListByUserId(Guid userid, Guid typeid, DateTime? validity = null);
		IList<SearchConfig> ListByOrgUnit(IEnumerable<Guid> orgunitids, Guid typeid, DateTime? validity = null);
	}
}
