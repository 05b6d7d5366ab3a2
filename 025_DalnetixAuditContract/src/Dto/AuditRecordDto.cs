/*
 * Audit record with lookup-typed section, action, application, instance and status, plus the
 * user's Guid, a timestamp and its key/value items.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Audit.Contract.Dto
{
    public class AuditRecordDto : ObjectWithIdDto
    {
        /// <summary>
        /// Items starts as an empty list, so callers can add to it at once.
        /// </summary>
        public AuditRecordDto()
        {
            Items = new List<AuditItemDto>();
        }

        public OrderedKeyNameDto Section { get; set; }
        public OrderedKeyNameDto Action { get; set; }
        public OrderedKeyNameDto Application { get; set; }
        public OrderedKeyNameDto AppInstance { get; set; }
        public Guid User { get; set; }
        public OrderedKeyNameDto Status { get; set; }
        public DateTime Date { get; set; }
        public IList<AuditItemDto> Items { get; set; }
    }
}
