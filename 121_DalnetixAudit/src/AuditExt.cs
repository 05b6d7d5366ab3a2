/*
 * Converts a token audit header into its DTO: scalar fields are copied, the user is reduced to its
 * Id, the token source becomes a base DTO, and the items are copied over.
 */
using Dalnetix.Common.Dto.Helper;

namespace Dalnetix.Audit
{
    public static class AuditExt
    {
        /// <summary>
        /// Only items whose Flag is ObjectState.Active are copied; other items never reach the DTO.
        /// </summary>
        public static Contract.Dto.TokenAuditDto CreateDto(this Domain.TokenAuditHeader x)
        {
            Contract.Dto.TokenAuditDto dto = new Contract.Dto.TokenAuditDto();

            dto.Id = x.Id;
            dto.TokenSource = x.TokenSource.CreateBaseDto();
            dto.TokenId = x.TokenId;
            dto.Token = x.Token;
            dto.TokenDate = x.TokenDate;
            // x.User must be non-null because only its Id is read.
            dto.UserId = x.User.Id;
            dto.Recipient = x.Recipient;
            dto.Text = x.Text;
            dto.AuthStatus = x.AuthStatus;
            // x.Items must be non-null because the loop has no null check before it, unlike the
            // header mapping in AuditService.
            foreach (Domain.TokenAuditItem item in x.Items)
            {
                if (item.Flag == Core.Domain.ObjectState.Active)
                {
                    Contract.Dto.TokenAuditItemDto itemDto = new Contract.Dto.TokenAuditItemDto();
                    itemDto.Id = item.Id;
                    itemDto.UserData = item.UserData;
                    itemDto.Date = item.Date;
                    itemDto.ErrorMessage = item.ErrorMessage;
                    // Each item DTO links back to the parent DTO whose list it joins.
                    itemDto.TokenAudit = dto;
                    dto.Items.Add(itemDto);
                }
            }
            return dto;
        }
    }
}
