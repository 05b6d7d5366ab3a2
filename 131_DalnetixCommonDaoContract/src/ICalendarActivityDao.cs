/*
 * Extends IDao<CalendarActivity> with paged searches and per-user queries. The searches share one
 * filter shape: an optional subject id, free text, an optional from/to window, owner ids, type ids
 * and type keys, paged and sorted through PagingInfoDto and SortingInfoDto. The single person and
 * institution searches and SearchWithPaging add a nullable hascr flag, which the Multi variants
 * and the user search lack.
 */
using System;
using System.Collections.Generic;

using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICalendarActivityDao : IDao<CalendarActivity>
    {
        /// <summary>
        /// hascr sits between the filters and the paging arguments, so positional callers must pass
        /// it before pi.
        /// </summary>
        PagedDataDto<CalendarActivity> SearchPersonActWithPaging(Guid? personid,
        string search,
        DateTime? from,
        DateTime? to,
        IList<Guid> owner,
        IList<Guid> types, IList<string> typeskeys,
        bool? hascr,
        PagingInfoDto pi,
        SortingInfoDto si,
        string collate = null);

        PagedDataDto<CalendarActivity> SearchPersonMultiActWithPaging(Guid? personid,
            string search,
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi,
            SortingInfoDto si,
            string collate = null);

        PagedDataDto<CalendarActivity> SearchInstitutionActWithPaging(Guid? institutionid,
            string search,
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            bool? hascr,
            PagingInfoDto pi,
            SortingInfoDto si,
            string collate = null);

        PagedDataDto<CalendarActivity> SearchInstitutionMultiActWithPaging(Guid? institutionid,
            string search,
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi,
            SortingInfoDto si,
            string collate = null);

        PagedDataDto<CalendarActivity> SearchUserActWithPaging(Guid? userid,
            string search,
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi,
            SortingInfoDto si);

        /// <summary>
        /// Takes the page index, size, sorting column and direction as plain values and has no
        /// subject or text filter. openonly and hascr come before them.
        /// </summary>
        PagedDataDto<CalendarActivity> SearchWithPaging(
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            bool openonly,
            bool? hascr,
            int pageindex, int pagesize,
            string sortingColumn,
            SortDirection sortingDirection);

        /// <summary>
        /// Both period bounds are required here, unlike the nullable date windows of the searches.
        /// </summary>
        int GetNoOfFinishedQnr(Guid subject, Guid user, DateTime periodfrom, DateTime periodto);

        IList<CalendarActivity> FindByDateAndOwner(DateTime dateTime, Guid userid);
    }
}
