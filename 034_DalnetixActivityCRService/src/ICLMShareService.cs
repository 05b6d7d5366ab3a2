/*
 * Registers, lists, extends and disables CLM shares and records visits to shared links, with every
 * operation asynchronous and cancellable.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service;

public interface ICLMShareService
{
    /// <summary>
    /// The three overloads differ only in their extra links: none, a list of strings, or a nullable
    /// string-to-string map; the returned share is nullable.
    /// </summary>
    Task<CLMShare?> RegisterShare(Guid guid, Guid presentationId, Guid currentUser, string selectedEmail, string url, DateTime? validFrom, DateTime? validTo, MediaShareType mediaShareType, CancellationToken cancellationToken);

    Task<CLMShare?> RegisterShare(Guid guid, Guid presentationId, Guid currentUser, string selectedEmail, string url, DateTime? validFrom, DateTime? validTo, List<string> urls, MediaShareType mediaShareType, CancellationToken cancellationToken);

    Task<CLMShare?> RegisterShare(Guid guid, Guid presentationId, Guid currentUser, string selectedEmail, string url, DateTime? validFrom, DateTime? validTo, Dictionary<string, string>? urls, MediaShareType mediaShareType, CancellationToken cancellationToken);

    /// <summary>
    /// One overload identifies the visit by URL, the other by sharer, recipient, shared file,
    /// institution flag and landing-site share type.
    /// </summary>
    Task<bool> ClmLinkVisited(string url, CancellationToken cancellationToken);

    Task<bool> ClmLinkVisited(Guid sharedBy, string shareTo, string sharedFile, bool isInstitution, string landingSiteShareType, CancellationToken cancellationToken);

    /// <summary>
    /// Every id filter is optional and activeOnly defaults to true; results come back paged and
    /// sorted as described by the paging and sorting DTOs.
    /// </summary>
    Task<PagedDataDto<ClmShareDto>> ListBy(PagingInfoDto pid, SortingInfoDto si, Guid? sharedById = null, Guid? sharedToId = null, Guid? presentationId = null, bool activeOnly = true, CancellationToken ct = default);
    /// <summary>
    /// Extend and disable both address a single share by its id and report a bool.
    /// </summary>
    Task<bool> ExtendShare(Guid shareId, CancellationToken cancellationToken);
    Task<bool> DisableShare(Guid shareId, CancellationToken cancellationToken);

}
