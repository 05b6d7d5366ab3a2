/*
 * Org unit user type group contract adding GetGroups for one user type id and one org unit id.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IOrgUnitUserTypeGroupDao: IDao<OrgUnitUserTypeGroup>
	{
		IList<OrgUnitUserTypeGroup> GetGroups(Guid usertype, Guid orgunit);
	}
}
