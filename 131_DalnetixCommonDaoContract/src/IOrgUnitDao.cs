/*
 * Org unit contract returning OrgUnitTree lists for parents, children or the complete structure;
 * date defaults to null and activeonly to false.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IOrgUnitDao:IDao<OrgUnit>
	{
		IList<OrgUnitTree> FindParents(Guid id, DateTime? date = null, bool activeonly = false);
		IList<OrgUnitTree> GetChild(Guid id, DateTime? date = null, bool activeonly = false);
		IList<OrgUnitTree> GetCompleteOrgUnitStructure();
	}
}
