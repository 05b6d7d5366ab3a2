/*
 * Token audit contract: save and find headers, append items returning a Guid, and update status or
 * text and recipient.
 */
using Dalnetix.Audit.Contract.Dto;


namespace Dalnetix.Audit.Contract;
public interface ITokenAuditService
{
    TokenAuditDto SaveTokenAudit(TokenAuditDto dto);
    TokenAuditDto FindTokenAudit(Guid auditId);
    Guid AppendTokenAuditItem(TokenAuditItemDto item);
    void UpdateStatus(Guid auditId, Guid auditItemId, bool isValid, IList<string> messages);
    void UpdateTokenTextAndRecipients(Guid auditId, string indata, string recipient);
}
