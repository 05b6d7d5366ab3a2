/*
 * Workplace contract whose searches and lookups all return Workplace rows, whether the query is by
 * person, institution, workplace or address. Paged searches take PagingInfoDto and SortingInfoDto
 * and return PagedDataDto, while the finders return lists.
 */
using System.Collections.Generic;
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.TerritoryManagement.Contract.Settings;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IWorkplaceDao : IDao<Workplace>
	{
		/// <summary>
		/// The first nine arguments are required; activeadronly, primaryonly and searchTextInSpec
		/// default to true, targetgroup, withbirthnumberonly and searchInInstExtId to false, and
		/// most remaining filters to null.
		/// </summary>
		PagedDataDto<Workplace> SearchPersonWithPaging(
			string name,
			IList<Guid> geounits,
			IList<Guid> types,
			IList<Guid> specs,
			PagingInfoDto pi,
			SortingInfoDto si,
			Guid userid,
			Guid? tgitemid,
			IList<DfValue> profiles,
			bool targetgroup = false,
			string collate = null,
			bool activeadronly = true,
			string phone = null,
			string birthNumber = null,
            bool searchTextInSpec = true,
			string ico = null,
			string gender ="",
			bool withbirthnumberonly = false,
			bool primaryonly = true,
			IDictionary<string,object>param = null,
			Guid? institutionid = null,
			Guid? personId = null,
			bool searchInInstExtId = false,
			List<Guid> filterByTags = null,
			CustomerAnnouncementSearchDto personAnnouncements = null,
			SearchSettings searchSettings = null);

		/// <summary>
		/// personid has no default, though it is nullable; unlike the person search, primaryonly
		/// defaults to false here.
		/// </summary>
		IList<Workplace> PersonFindWithWorkplace(
			Guid? personid,
			Guid? workplaceid = null,
			bool activeadronly = true,
			bool primaryonly = false,
			Guid? positionId = null,
			Guid? institutiontypeId = null,
			Guid? periodid = null,
			Guid? userid = null);

		/// <summary>
		/// GetPersons and GetWorkplaces both take id sequences and return Workplace lists.
		/// </summary>
		IList<Workplace> GetPersons(IEnumerable<Guid> personids);

		IList<Workplace> GetWorkplaces(IEnumerable<Guid> workplaceids);

		/// <summary>
		/// Institution search taking a hideprefix string; targetgroup defaults to false and
		/// activeadronly to true.
		/// </summary>
		PagedDataDto<Workplace> SearchInstitutionWithPaging(
			string name,
			string hideprefix,
			IList<Guid> geounits,
			IList<Guid> types,
			PagingInfoDto pi,
			SortingInfoDto si,
			Guid userid,
			Guid? tgitemid,
			bool targetgroup = false,
			bool activeadronly = true);

		IList<Workplace> InstitutionFindWithWorkplace(
			Guid? institutionid,
			Guid? institutionunitid,
			Guid? workplaceid,
			bool activeadronly = true,
			Guid? typeid = null,
			Guid? positionId = null);

		/// <summary>
		/// Institution and person ids are nullable, while geounits and types are required lists.
		/// </summary>
		PagedDataDto<Workplace> SearchWorkplaceWithPaging(
			Guid? institutionid,
			Guid? personid,
			PagingInfoDto pi,
			SortingInfoDto si,
			Guid userid,
			IList<Guid> geounits,
			IList<Guid> types,
			bool activeadronly = true);

		IList<Workplace> PersonInstitutionFindWorkplace(Guid personId, Guid institutuinId);

		IList<Workplace> Find(Guid? personId, Guid? institutionId, Guid? addressId);
		/// <summary>
		/// personTypeIds and profileValue are lists, while paging and sorting default to null.
		/// </summary>
		PagedDataDto<Workplace> GetWorkplacesByParameters(Guid? userId, Guid? parishId, string search, Guid? addressTypeId, List<Guid> personTypeIds, string profileKey, List<string> profileValue, PagingInfoDto paging = null, SortingInfoDto sorting = null);
	}
}
