/*
 * Audit detail entry pairing a string key with an untyped value.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Audit.Contract.Dto
{
    public class AuditItemDto : ObjectWithIdDto
    {
        public virtual string Key { get; set; }
        public virtual object Value { get; set; }
    }
}
