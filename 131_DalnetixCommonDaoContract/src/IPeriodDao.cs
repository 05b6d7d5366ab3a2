/*
 * Period data access contract listing periods for an org unit, optionally at a date, or by a
 * period type string.
 */
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using System;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IPeriodDao : IDao<Period>
	{
		/// <summary>
		/// Returns a single Period although an org unit may hold several, hence the Obsolete mark.
		/// </summary>
		[Obsolete("Use ListPeriodsForOrgUnit instead; OU may have assigned multiple periods")]
		Period FindCurrentPeriodForOrgUnit(Guid orgunit);

		IList<Period> ListPeriodsForOrgUnit(Guid orgunit, DateTime? date = null);

		IList<Period> ListPeriods(string periodType);
	}
}
