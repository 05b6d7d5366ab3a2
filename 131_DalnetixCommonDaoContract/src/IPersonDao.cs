/*
 * Person data access contract combining a paged person search, lookups by user id, change date and
 * employee filters, and two obsolete org unit association queries.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IPersonDao : IDao<Person>
	{
		[Obsolete]
		IList<PersonOrgUnit> GetPersonOUAssociationsByOrgUnit(Guid orgunitid, DateTime? date = null, bool activeonly = false, bool displayHidden = true);
		/// <summary>
		/// pageindex and pagesize pick the page returned in PagedDataDto; when omitted, targetgroup
		/// is false, withworplace true and validUsersOnly false.
		/// </summary>
		PagedDataDto<Person> SearchWithPaging(
			string name,
			string hideprefix,
			IList<Guid> types,
			Guid userid,
			Guid? tgitemid,
			int pageindex,
			int pagesize,
			string sortingColumn,
			SortDirection sortingDirection,
			bool targetgroup = false,
			bool withworplace = true,
			bool validUsersOnly = false);
		[Obsolete]
		IList<PersonOrgUnit> GetPersonOUAssociationsForUser(Guid userid, DateTime? date = null, bool activeonly = false);
		IList<Person> FindByUser(Guid userid);
		IList<User> FindEmployeeBy(Guid? userid, IList<Guid> types, string login);
		IList<Person> GetByUserIdWithWorkplaces(Guid userId);
		IList<Person> GetByChangeDate(DateTime? changedate);
	}
}
