/*
 * Sales plan contract listing plans by period and institution ids, with a second method that also
 * takes a plan type id.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
	public interface ISalesPlanDao : IDao<SalesPlan>
	{
		IList<SalesPlan> FindByDateAndInstitutionId(Guid period, Guid idInst);
		IList<SalesPlan> FindByDateInstitutionIdPlanType(Guid period, Guid idInst, Guid typeId);
	}
}
