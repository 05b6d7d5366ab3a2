/*
 * Token audit header: source type, token identity and time, user, recipient, text and a nullable
 * auth status, owning a list of item entries.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Audit.Contract.Dto
{
    public class TokenAuditDto : ObjectWithIdDto
    {
        /// <summary>
        /// Items begins as an empty list, so a new instance can take entries straight away.
        /// </summary>
        public TokenAuditDto()
        {
            Items = new List<TokenAuditItemDto>();
        }

        public OrderedKeyNameDto TokenSource { get; set; }
        public string TokenId { get; set; }
        public string Token { get; set; }
        public DateTime TokenDate { get; set; }
        public Guid UserId { get; set; }
        public string Recipient { get; set; }
        public string Text { get; set; }
        public bool? AuthStatus { get; set; }

        public IList<TokenAuditItemDto> Items { get; set; }
    }
}
