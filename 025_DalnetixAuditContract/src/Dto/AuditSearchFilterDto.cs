/*
 * Criteria for IAuditService.Search; every member is nullable or a reference type, so any can be
 * left unset.
 */
namespace Dalnetix.Audit.Contract.Dto
{
    public class AuditSearchFilterDto
    {
        public Guid? SectionId { get; set; }
        public Guid? ActionId { get; set; }
        public Guid? ApplicationId { get; set; }
        public Guid? ApplicationInstanceId { get; set; }
        public Guid? UserId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string Key { get; set; }
        public object Value { get; set; }
    }
}
