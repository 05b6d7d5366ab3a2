/*
 * Stores tokens as token audit records and logs each validation attempt as an item under its
 * record. Store creates the record and writes its id back to AuditId, and Load finds the record by
 * that id. AuditAttempt adds an item and keeps its id in AuditItemId. AuditValidationResult then
 * marks that item's outcome.
 */
using Dalnetix.Audit.Contract;
using Dalnetix.Audit.Contract.Dto;
using Dalnetix.Notification.Sms.Contract;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Notification.Sms
{
    public class TableTokenPersister : IAuthorizationTokenPersister
    {
        protected ITokenAuditService TokenAuditService { get; private set; }
        protected ISecurityService SecurityService { get; set; }

        public TableTokenPersister(ITokenAuditService tokenAauditService, ISecurityService securityService)
        {
            this.TokenAuditService = tokenAauditService;
            this.SecurityService = securityService;
        }

        void IAuthorizationTokenPersister.Store(AuthorizationToken token)
        {
            var tad = new TokenAuditDto();
            tad.Id = token.AuditId;
            tad.TokenSource = Audit.Contract.ET.TokenSourceTypes.ET[token.Source];
            tad.Token = token.Token;
            tad.TokenDate = token.IssueDate;
            tad.TokenId = token.Id;
            // Storing needs a current user, whose id is recorded on the audit record.
            tad.UserId = this.SecurityService.CurrentUser.Id;
            tad = this.TokenAuditService.SaveTokenAudit(tad);
            // The saved record's id becomes AuditId, the key that Load uses later.
            token.AuditId = tad.Id;
        }

        AuthorizationToken IAuthorizationTokenPersister.Load(Contract.AuthorizationToken ltoken)
        {
            var tad = this.TokenAuditService.FindTokenAudit(ltoken.AuditId);

            if (tad == null)
            {
                return null;
            }
            // Attempts is the number of items recorded so far, which BaseTokenStrategy compares
            // against its limit.
            return new Contract.AuthorizationToken() { AuditId = tad.Id, Id = tad.TokenId, IssueDate = tad.TokenDate, Token = tad.Token, Attempts = tad.Items.Count };
        }

        public void AuditAttempt(AuthorizationToken code)
        {
            var tai = new TokenAuditItemDto();
            tai.TokenAudit = new TokenAuditDto() { Id = code.AuditId };
            tai.UserData = code.Token;
            tai.Date = code.IssueDate;
            code.AuditItemId = TokenAuditService.AppendTokenAuditItem(tai);
        }

        public void AuditValidationResult(TokenValidationResult validationResult, AuthorizationToken attemptToken)
        {
            TokenAuditService.UpdateStatus(attemptToken.AuditId, attemptToken.AuditItemId, validationResult.IsValid, validationResult.Messages);
        }
    }
}
