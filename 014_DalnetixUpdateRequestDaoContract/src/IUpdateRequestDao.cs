/*
 * Declares the data access contract for update request entities. It adds a filtered, sorted and
 * paged search by date range and owner to the generic DAO operations, along with person and
 * institution merge operations.
 */
using System;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.UpdateRequest.Dao.Contract.Domain;

namespace Dalnetix.UpdateRequest.Dao.Contract
{
    public interface IUpdateRequestDao: IDao<UpdateRequest.Dao.Contract.Domain.UpdateRequest>
    {
        PagedDataDto<UpdateRequest.Dao.Contract.Domain.UpdateRequest> SearchWithPaging(DateTime? datefrom, DateTime? dateto, Guid? ownerid, int pageindex, int pagesize, string sortingColumn, SortDirection sortingDirection);

        /// <summary>
        /// Both merge methods take the GUIDs of two records, named by their roles as the survivor
        /// and the one that is removed.
        /// </summary>
        void MergePersons(Guid personToLive, Guid personToDie);
        void MergeInstitutions(Guid institutionToLive, Guid institutionToDie);
    }
}
