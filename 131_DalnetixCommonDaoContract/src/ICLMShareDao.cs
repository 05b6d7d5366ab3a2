/*
 * Adds CLMShare lookups by link, by participants and presentation, and by full identity, plus an
 * async paged ClmShareDto listing.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICLMShareDao : IDao<CLMShare>
    {
        CLMShare FindByMainLink(string url);

        CLMShare FindByLink(string link);

        /// <summary>
        /// A single sharedToId is paired with the isInstitution flag, whereas FindByIdentity takes
        /// separate nullable person and institution ids.
        /// </summary>
        CLMShare FindByAll(Guid sharedById, Guid sharedToId, Guid presentationId, bool isInstitution = false, IList<Guid> mediaShareTypeIds = null);

        CLMShare FindByIdentity(
            Guid sharedById,
            Guid? personId,
            Guid? institutionId,
            Guid presentationId,
            Guid mediaShareTypeId);

        /// <summary>
        /// The optional filters default to null, with activeOnly true and includeVisitedLinks
        /// false.
        /// </summary>
        Task<PagedDataDto<ClmShareDto>> ListBy(PagingInfoDto pid, SortingInfoDto si, Guid? sharedById = null, Guid? sharedToId = null, Guid? presentationId = null, bool activeOnly = true, bool includeVisitedLinks = false, CancellationToken ct = default);
    }
}
