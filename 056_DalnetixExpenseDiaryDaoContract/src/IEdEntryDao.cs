/*
 * Data access for diary entries. GetEntryNo takes a diary id and a type string that defaults to
 * "EXP". SearchWithPaging returns a PagedDataDto page for an optional owner, target, period and
 * date range, with sorting. DiaryEntryList returns a diary's entries.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract
{
    public interface IEdEntryDao : IDao<EdEntry>
    {
        /// <summary>
        /// The type default here is "EXP", while SearchWithPaging and DiaryEntryList default their
        /// type to an empty string.
        /// </summary>
        int GetEntryNo(Guid ediaryid, string type = "EXP");

        //Search entries 
        PagedDataDto<EdEntry> SearchWithPaging(Guid? ownerid, Guid? targetid, Guid? periodid, DateTime? datefrom,
                                               DateTime? dateto, int pageindex, int pagesize,
                                               string sortingColumn, SortDirection sortDirection, string type = "");

        IList<EdEntry> DiaryEntryList(Guid diary, string type = "");

    }
}
