/*
 * Adds paged InstitutionNote listings per institution, one narrowed by an optional related id.
 * Both sort by Changedate ascending and take a null DataOwnerInfo by default.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IInstitutionNoteDao : IDao<InstitutionNote>
    {
        PagedDataDto<InstitutionNote> GetNotesByInstitutionId(
            Guid institutionid,
            int pageindex,
            int pagesize,
            string sortingColumn = "Changedate",
            SortDirection sortingDirection = SortDirection.Ascending,
            DataOwnerInfo dataownerfilter = null);


        /// <summary>
        /// Has the same defaults as GetNotesByInstitutionId, and its extra nullable related id sits
        /// before the paging arguments.
        /// </summary>
        PagedDataDto<InstitutionNote> GetNotes(
            Guid institutionid, Guid? related, 
            int pageindex,
            int pagesize,
            string sortingColumn = "Changedate",
            SortDirection sortingDirection = SortDirection.Ascending,
            DataOwnerInfo dataownerfilter = null);
    }
}
