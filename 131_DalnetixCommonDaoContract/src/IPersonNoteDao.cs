/*
 * Person note contract returning paged notes for a person, with a second method that also takes a
 * nullable related id.
 */
using Dalnetix.Common.Domain;
using System;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IPersonNoteDao: IDao<PersonNote>
    {
        /// <summary>
        /// With the sorting arguments omitted, results are ordered ascending on the column named
        /// Changedate, and the data owner filter is null.
        /// </summary>
        PagedDataDto<PersonNote> GetNotesByPersonId(Guid personid, int pageindex, int pagesize, string sortingColumn = "Changedate", SortDirection sortingDirection = SortDirection.Ascending, DataOwnerInfo dataownerfilter = null);
        PagedDataDto<PersonNote> GetNotes(Guid personid, Guid? related, int pageindex, int pagesize, string sortingColumn = "Changedate", SortDirection sortingDirection = SortDirection.Ascending, DataOwnerInfo dataownerfilter = null);
    }
}
