/*
 * Contract for CLM presentations and apps. It covers loading and storing presentations, listing
 * apps with filtering, sorting or paging, reading zip data and running presentation actions. It
 * also covers uploading, validating, updating and deleting CLM packages, and computing validity
 * times for shared media.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract
{
    public interface IManageCLMService
    {
        /// <summary>
        /// actid is optional and loaddata defaults to false.
        /// </summary>
        PresentationDto GetPresentation(Guid guid, Guid? actid, bool loaddata = false);
        IList<ClmTopicSummaryDto> GetTopicSummary(Guid presId, Guid actid);
        void Store(Guid guid, PresentationDto presentation);
        IList<ClmAppDto> FilteredList(ClmAppSearchFilterDto filter, SortingInfoDto si);
        IList<ClmAppDto> AdminFilteredList(SortingInfoDto si);
        PagedDataDto<ClmAppDto> PaginatedFilteredList(PagingInfoDto paging, SortingInfoDto sorting);
        /// <summary>
        /// getCRC defaults to false.
        /// </summary>
        ClmAppDto GetClm(Guid id, bool getCRC = false);
        byte[] GetZipData(Guid id);
        /// <summary>
        /// Besides the contact information, the out parameter inst returns a flag, so callers must
        /// supply a variable to receive it.
        /// </summary>
        ContactInformationDto GetRecipient(Guid target, out bool inst);
        /// <summary>
        /// Action data is passed as a dictionary of objects keyed by string.
        /// </summary>
        PresentationActionResultDto ExecuteAction(Guid presId, string action, IDictionary<string, object> data);
        PresentationDto GetPresentationByFileName(string fileName);
        /// <summary>
        /// The async members here take a cancellation token with no default, so callers must pass
        /// one.
        /// </summary>
        Task<OperationResultDto> SetClm(ClmSetDto dto, Stream fileStream, CancellationToken cancellationToken);
        Task<OperationResultDto> SetClmManifest(ClmSetManifestDto dto, CancellationToken ct);
        Task<OperationResultDto> DeleteClm(Guid id, CancellationToken cancellationToken);
        Task<OperationResultDto> ValidateClm(Stream fileStream, CancellationToken cancellationToken);
        Task<OperationResultDto> ClmGetDataForUpdate(Guid clmId, CancellationToken cancellationToken);
        Task<List<string>> GetClmFolders(CancellationToken ct);
        PresentationConfigDto GetPresentationConfig(Guid questionaireId);
        /// <summary>
        /// Two overloads: one takes a share type id and an optional presentation id, the other a
        /// MediaShareType and Sharing settings. Both may return null.
        /// </summary>
        DateTime? SetValidityTime(Guid mediaShareType, Guid? presId);
        DateTime? SetValidityTime(MediaShareType mediaShareType, Sharing sharingSettings);
    }
}
