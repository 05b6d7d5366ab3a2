/*
 * Collects the IDs of persons and/or institutions that match geography and target-group filters
 * for a user, inside one transaction. type "person" or "institution" limits the search to one
 * kind, and a null or empty type searches both, with persons listed first. Any other type value
 * returns an empty list. Both searches sort by SortName and pass the same paging object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Tools.Service.Contract;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Tools.Service
{
    public class ToolsService : IToolsService
    {
        public IWorkplaceDao WorkplaceDao { get; set; }
        public IInstitutionDao InstitutionDao { get; set; }

        [Transaction]
        public List<Guid> SearchTargets(Guid userid, List<Guid> geo,
            Guid? targetgroup, bool tgOnly = false, string type = null)
        {
            // An empty string is treated like null, so both kinds are searched.
            type = string.IsNullOrEmpty(type) ? null : type;
            var pagingInfoDto = new PagingInfoDto(0,0);
            var sortingInfoDto = new SortingInfoDto("SortName", SortDirection.Ascending);
            var ret = new List<Guid>();
            if (type == "person" || type == null)
            {
                var workplaces = WorkplaceDao.SearchPersonWithPaging("", geo, null, null, pagingInfoDto, sortingInfoDto, userid, targetgroup, null, tgOnly);
                // Person IDs are taken from the returned workplaces, not from a person query.
                ret.AddRange(workplaces.CurrentData.Select(x => x.Person.Id));
            }

            if (type == "institution" || type == null)
            {
                var insts = InstitutionDao.SearchInstitutionWithPaging("", geo, null, pagingInfoDto, sortingInfoDto, userid, null, targetgroup, tgOnly);
                ret.AddRange(insts.CurrentData.Select(x => x.Id));
            }

            return ret;
        }
    }
}
