/*
 * Extends IDao<Activity> with searches and per-user queries. The search methods share one filter
 * shape: an optional subject id, free text, an optional from/to window, owner ids, type ids and
 * type keys, with the result returned as a PagedDataDto. The person and institution searches come
 * in single and Multi forms and take an optional collation name. SearchWithPaging instead takes a
 * raw page index, size, column and direction, plus an open-only flag.
 */
using System;
using System.Collections.Generic;

using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IActivityDao : IDao<Activity>
    {
        /// <summary>
        /// The Multi and non-Multi person searches have identical signatures, so a caller picks the
        /// query by method name alone.
        /// </summary>
        PagedDataDto<Activity> SearchPersonMultiActWithPaging(Guid? personid,
            string search,
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi,
            SortingInfoDto si,
            string collate = null);

        PagedDataDto<Activity> SearchInstitutionMultiActWithPaging(Guid? institutionid,
            string search,
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi,
            SortingInfoDto si,
            string collate = null);

        PagedDataDto<Activity> SearchPersonActWithPaging(Guid? personid,
            string search,
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi,
            SortingInfoDto si,
            string collate = null);

        PagedDataDto<Activity> SearchInstitutionActWithPaging(Guid? institutionid,
            string search,
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi,
            SortingInfoDto si,
            string collate = null);

        PagedDataDto<Activity> SearchUserActWithPaging(Guid? userid,
            string search,
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi,
            SortingInfoDto si);

        /// <summary>
        /// Unlike the DTO-based searches, this one has no subject id or free-text filter and takes
        /// paging and sorting as plain values.
        /// </summary>
        PagedDataDto<Activity> SearchWithPaging(
            DateTime? from,
            DateTime? to,
            IList<Guid> owner,
            IList<Guid> types, IList<string> typeskeys,
            bool openonly,
            int pageindex, int pagesize,
            string sortingColumn,
            SortDirection sortingDirection);

        int GetNoOfFinishedQnr(Guid subject, Guid user, DateTime periodfrom, DateTime periodto);

        IList<Activity> FindByDateAndOwner(DateTime dateTime, Guid userid);

        /// <summary>
        /// The nullable return lets the implementation report no date, so callers must check
        /// HasValue before using the result.
        /// </summary>
        DateTime? GetLastClosedDayForUser(Guid userid, DateTime startday);

        void SaveQnrResultMetadata(Guid qnrId, string xml);
    }
}
