/*
 * Extends IDao<Institution> with a broad paged search, chain-provider and batch lookups, and a
 * text search by name, type, street, city and geounits. It also adds lookups by ico and by int
 * vdl, an extended find for a period and user, the maximum vdl, and a map of institution ids to
 * profile values filtered by another profile's value.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IInstitutionDao : IDao<Institution>
    {

        /// <summary>
        /// Only name through itemid are required. The rest default to false or null, and param
        /// carries extra values as an object dictionary keyed by string.
        /// </summary>
        PagedDataDto<Institution> SearchInstitutionWithPaging(
            string name,
            IList<Guid> geounits,
            IList<Guid> types,
            PagingInfoDto pi,
            SortingInfoDto si,
            Guid userid,
            IList<DfValue> profiles,
            Guid? itemid,
            bool targetgroup = false,
            string collate = null,
            IDictionary<string, object> param = null,
            bool alsoDeactivatedAddresses = false,
            Guid? personId = null,
            bool searchInExtId = false,
            bool searchInCustCodes = false,
            List<Guid> filterByTags = null,
            InstitutionAnnouncementSearchDto instAnnouncements = null);

        IList<Institution> GetChainProvider(Guid institutionid);

        IList<Institution> GetInstitutions(IEnumerable<Guid> institutionids, Guid? geounitid = null, Guid? addressId = null);

        IEnumerable<Institution> SearchInstitution(string name, IList<Guid> types, string street, string city, IList<Guid> geoUnits);

        IList<Institution> GetInstitutions(string ico);

        Institution Find(int vdl);

        Institution FindExt(Guid id, Guid periodid, Guid userid);

        IList<Institution> List(string[] idno1s);

        int GetMaxVdl();

        Dictionary<Guid, string> GetInstitutionIdWithProfileValue(Guid ProfileId, Guid ProfileFilterId, string ProfileFilterValue);
    }
}
