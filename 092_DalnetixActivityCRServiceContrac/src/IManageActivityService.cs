/*
 * Contract for managing activities. It covers searching and loading them, creating and updating
 * them, filling in questionnaire results and attachments, and handling files and presentation
 * previews. It also covers moving, copying, deleting and exporting them, and driving their
 * state-machine actions. Every member that returns a Task takes an optional cancellation token,
 * and the rest are synchronous.
 */
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.Settings;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract
{
    public interface IManageActivityService
    {
        /// <summary>
        /// loadcustomprofile defaults to false, and results come back paged according to the given
        /// paging and sorting info.
        /// </summary>
        ActivityPagedDataDto<ScheduleDaySimpleDto> SearchActivityByScheduleDay(ActivitySearchFilterDto search, ActivityPagingInfoDto pi, SortingInfoDto si, bool loadcustomprofile = false);
        /// <summary>
        /// getSimple defaults to false in both detail calls; the bulk form takes a list of ids and
        /// returns a list.
        /// </summary>
        Task<List<ActivityDto>> GetBulkActivityDetailAsync(List<Guid> ids, bool getSimple = false, CancellationToken ct = default);
        Task<ActivityDto> GetActivityDetailAsync(Guid id, bool getSimple = false, CancellationToken ct = default);
        /// <summary>
        /// filteransweredqst defaults to true, lng to an empty string and resultansweronly to
        /// false.
        /// </summary>
        QuestionaireDto GetResult(Guid actid, bool filteransweredqst = true, string lng = "", bool resultansweronly = false);
        (QuestionaireDto Result, ActivityDto Activity) GetResultWithActivityDetailSimple(Guid actid, Guid resultid);
        /// <summary>
        /// Takes a nullable id along with the activity fields, and subjecttype is the only required
        /// value-type choice. The trailing options default to null or false, and the result wraps
        /// an ActivityDto.
        /// </summary>
        Task<OperationResultDto<ActivityDto>> UpdateActivityAsync(Guid? id, DateTime? datefrom, DateTime? dateto, ActivityTimeRange? timerange
            , Guid? acttype, Guid? subjectid, ActivityType subjecttype, string? note, string? plannote, Guid? repid, GeoAuditInfoDto? auditinfo
            , decimal? percentage = null, string? actionid = null, bool? force = false, List<ActivityTargetDto>? targets = null, bool forceSystemActivity = false
            , Guid? contractId = null, CancellationToken ct = default);
        OperationResultDto AddToActivity(Guid id, List<ActivityTargetDto> plan);
        OperationResultDto<IList<QuestionaireDto>> GetAvailableQuestionaireList(Guid activityid, bool loadqnr = false, SortingInfoDto? si = null);
        QuestionaireDto LoadQuestionaireForActivity(Guid? qnr, Guid actid, string lng = "", bool pLoadProfiles = true);
        /// <summary>
        /// note and lng default to empty strings and complete to false, so a call without them
        /// saves results without completing.
        /// </summary>
        OperationResultDto UpdateResult(Guid actid, Guid qnr, IList<QuestionDto> res, IList<AttachmentDto> files, GeoAuditInfoDto auditinfo, string note = "", bool complete = false, string lng = "");
        OperationResultDto UpdateResultAttachment(Guid act, AttachmentDto files);
        OperationResultDto UpdateAttachment(Guid act, AttachmentDto files);
        /// <summary>
        /// UpdateFile and UpdateFilePreview take the same input, and each returns a PresentationDto
        /// wrapped in an operation result.
        /// </summary>
        OperationResultDto<PresentationDto> UpdateFile(ActivityFileDto actFile);
        OperationResultDto<PresentationDto> UpdateFilePreview(ActivityFileDto actFile);
        /// <summary>
        /// The three file lookups each pair a callUrl with an activity file, activity or attachment
        /// id.
        /// </summary>
        ActivityFileDto GetFile(Guid actFileID, string callUrl);
        ActivityFileDto LogRedirectedFile(Guid activityId, string callUrl);
        ActivityFileDto LogRedirectedUrl(Guid attId, string callUrl);
        OperationResultDto UpdateResultLink(Guid actid, IList<ResultLinkDto> links);
        /// <summary>
        /// Every filter except openonly is nullable.
        /// </summary>
        PagedDataDto<ActivityDto> SearchWithPaging(DateTime? from, DateTime? to, Guid? owner, IList<Guid>? types, IList<string>? typeskeys, bool openonly, PagingInfoDto? paging, SortingInfoDto? sorting);
        OperationResultDto DeleteActivity(Guid id);
        Task<ActivityStateDto> GetActivityStateAsync(Guid id, CancellationToken ct = default);
        IList<ActivityTypeDetailDto> GetAvailableActivity(DateTime? now = null);
        AttachmentDto GetAttachmentFile(Guid id, Guid activityid, bool thumnail = false);
        /// <summary>
        /// cropTime defaults to false here and in CopyActivityAsync.
        /// </summary>
        OperationResultDto MoveActivity(Guid id, DateTime date, GeoAuditInfoDto auditinfo, bool cropTime = false);
        Task<OperationResultDto> CopyActivityAsync(Guid id, DateTime date, GeoAuditInfoDto auditInfo, bool cropTime = false, CancellationToken ct = default);
        /// <summary>
        /// The action is named by a string, and the audit data is optional.
        /// </summary>
        Task<OperationResultDto<ActivityDto>> PerformActionAsync(string action, ActivityDto to, GeoAuditInfoDto? audit = null, CancellationToken ct = default);
        IList<ActivityDto> GetAssigned(Guid? owner, DateTime? from);
        Task<IList<ActionDto>> GetAvailableActionsAsync(ActivityDto dto, CancellationToken ct = default);
        /// <summary>
        /// State model type from the imported state-machine namespace.
        /// </summary>
        IStateModel StateModel { get; }
        IList<OrderedKeyNameDto> GetExportTemplates(ActivityDto act);
        /// <summary>
        /// templateid is nullable, and the export comes back as an AttachmentDto.
        /// </summary>
        Task<AttachmentDto> Export(Guid actid, Guid? templateid, CancellationToken ct = default);
        void SetCompleted(Guid activityId);
        PlannerSettingsDto PlannerSettings { get; }
    }
}
