/*
 * Extends IDao<Account> with a paged, sorted search keyed by a geounit identifier string and a
 * per-account listing of AccountGeounit links.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IAccountDao : IDao<Account>
    {
        PagedDataDto<Account> SearchWithPaging(string geounitIdno, PagingInfoDto paging, SortingInfoDto sorting);
        IList<AccountGeounit> GetGeounits(Guid accountId);
    }
}
