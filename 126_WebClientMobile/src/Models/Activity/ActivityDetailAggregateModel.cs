/*
 * Carries what one activity detail view needs in a single object: the activity DTO, its location,
 * the subject, author and rep, flags for what may be done with it, export templates, attachments,
 * files and an announcement count. The class has no logic of its own, so every value is whatever
 * the caller assigned.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Activity
{
    public class ActivityDetailAggregateModel
    {
        /// <summary>
        /// Four string keys kept as constants; nothing in this class assigns them to Type or checks
        /// Type against them.
        /// </summary>
        public const string Person = "person";
        public const string Institution = "institution";
        public const string User = "user";
        public const string MultiTarget = "multi";

        public ActivityDto Activity { get; set; }
        public GeoLocationModel Geo { get; set; }
        public string Type { get; set; }
        [Obsolete("TODO - remove that completely")]
        public string DateString { get; set; }
        public string SubjectName { get; set; }
        public string SubjectSortName { get; set; }
        /// <summary>
        /// SubjectId and PersonId are nullable and may stay unset, whereas AuthorId and RepId read
        /// as Guid.Empty when never assigned.
        /// </summary>
        public Guid? SubjectId { get; set; }
        public Guid? PersonId { get; set; }
        public bool IsEditable { get; set; }
        public bool IsExportable { get; set; }
        public IList<OrderedKeyNameDto> ExportTemplates { get; set; }
        public string AuthorName { get; set; }
        public Guid AuthorId { get; set; }
        public bool HasTransaction { get; set; }
        public bool HasOrder { get; set; }
        public bool HasExpense { get; set; }
        public string RepName { get; set; }
        public Guid RepId { get; set; }
        public AttachmentDto AttachmentDto { get; set; }
        public List<ActivityFileDto> ActivityFileDtos { get; set; }
        public int AnnouncementsCount { get; set; }
    }
}
