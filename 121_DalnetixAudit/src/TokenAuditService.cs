/*
 * Converts token audit DTOs to domain objects and back, writing headers and items through two
 * injected DAOs. SaveTokenAudit stores the header before its items and copies the generated ids
 * back into the DTO. The other methods look a header up by id and return null, Guid.Empty or
 * nothing when it is missing.
 */
using Dalnetix.Audit.Contract;
using Dalnetix.Audit.Contract.Dto;
using Dalnetix.Audit.Dao.Contract;
using Dalnetix.Audit.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dao;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Audit
{
    public class TokenAuditService : ITokenAuditService
    {
        private static readonly Serilog.ILogger log = Serilog.Log.ForContext<AuditService>();

        /// <summary>
        /// Both DAOs are set through properties and must be assigned before any method runs.
        /// </summary>
        public ITokenAuditHeaderDao TokenAuditHeaderDao { get; set; }

        public IDao<TokenAuditItem> TokenAuditItemDao { get; set; }

        [Transaction]
        public TokenAuditDto SaveTokenAudit(TokenAuditDto dto)
        {
            // dto.TokenSource must be non-null. TokenSource and User are built from ids alone, not
            // loaded.
            TokenAuditHeader header = new TokenAuditHeader
            {
                Id = dto.Id,
                TokenSource = new DramerexType(dto.TokenSource.Id),
                TokenId = dto.TokenId,
                Token = dto.Token,
                TokenDate = dto.TokenDate,
                User = new User(dto.UserId),
                Recipient = dto.Recipient,
                Text = dto.Text,
                AuthStatus = dto.AuthStatus,
            };

            header = TokenAuditHeaderDao.Save(header);
            // The header is saved first, so each item below can reference a persisted header.
            dto.Id = header.Id;

            // dto.Items must be non-null; an empty list saves only the header.
            foreach (TokenAuditItemDto itemDto in dto.Items)
            {
                TokenAuditItem item = new TokenAuditItem()
                {
                    Id = itemDto.Id,
                    UserData = itemDto.UserData,
                    Date = itemDto.Date,
                    ErrorMessage = itemDto.ErrorMessage,
                    TokenAudit = header,
                };
                item = this.TokenAuditItemDao.Save(item);
                itemDto.Id = item.Id;
            }

            return dto;
        }

        [Transaction]
        public TokenAuditDto FindTokenAudit(Guid auditId)
        {
            var header = TokenAuditHeaderDao.Find(auditId);
            if (header == null)
            {
                return null;
            }

            return header.CreateDto();
        }

        [Transaction]
        public Guid AppendTokenAuditItem(TokenAuditItemDto item)
        {
            // item.TokenAudit must be non-null. When the header does not exist, nothing is written
            // and Guid.Empty is returned.
            var header = TokenAuditHeaderDao.Find(item.TokenAudit.Id);
            if (header != null)
            {
                TokenAuditItem tokenItem = new TokenAuditItem()
                {
                    Id = item.Id,
                    UserData = item.UserData,
                    Date = item.Date,
                    TokenAudit = new TokenAuditHeader { Id = item.TokenAudit.Id },
                };
                    
                // The collection is mapped inverse, so this only updates the in-memory list, and
                // the row comes from the Save below.
                header.Items.Add(tokenItem);

                tokenItem = TokenAuditItemDao.Save(tokenItem);

                return tokenItem.Id;
            }
            return Guid.Empty;
        }

        [Transaction]
        public void UpdateStatus(Guid auditId, Guid auditItemId, bool isValid, IList<string> messages)
        {
            TokenAuditHeader header = TokenAuditHeaderDao.Find(auditId);
            if (header != null)
            {
                // The status is saved even when no item matches auditItemId.
                header.AuthStatus = isValid;
                TokenAuditHeaderDao.Save(header);
                var item = header.Items.FirstOrDefault(i => i.Id == auditItemId);
                if (item != null)
                {
                    // For example, ["expired", "mismatch"] becomes "expired,mismatch". A null or
                    // empty list stores null.
                    string errors = messages != null && messages.Count > 0 ? String.Join(",", messages.ToList()) : null;
                    item.ErrorMessage = errors;
                    TokenAuditItemDao.Save(item);
                }
            }
        }

        /// <summary>
        /// Replaces the header's text and recipient, and does nothing for an unknown id.
        /// </summary>
        public void UpdateTokenTextAndRecipients(Guid auditId, string indata, string recipient)
        {
            var header = TokenAuditHeaderDao.Find(auditId);
            if (header != null)
            {
                header.Text = indata;
                header.Recipient = recipient;
                TokenAuditHeaderDao.Save(header);
            }
        }
    }
}
