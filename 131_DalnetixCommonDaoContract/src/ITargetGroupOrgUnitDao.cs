/*
 * Target group org unit contract fetching target groups for a List of org unit ids.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface ITargetGroupOrgUnitDao : IDao<TargetGroupOrgUnit>
	{
		IList<TargetGroupOrgUnit> GetTargetGroupsByOU(List<Guid> ounits);
	}
}
