/*
 * Entry under a TokenAuditDto: parent back-reference, user data, timestamp and error message.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Audit.Contract.Dto
{
    public class TokenAuditItemDto : ObjectWithIdDto
    {
        public TokenAuditDto TokenAudit { get; set; }
        public string UserData { get; set; }
        public DateTime Date { get; set; }
        public string ErrorMessage { get; set; }
    }
}
