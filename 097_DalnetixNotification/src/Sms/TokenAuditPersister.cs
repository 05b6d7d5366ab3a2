/*
 * Stores and loads SMS authorization tokens as audit records. Store audits the token under Section
 * and Action. Load looks for the current user's newest record from the last day whose "Id" item
 * matches, rebuilds the token from that record's items, and counts the attempt records audited
 * since it. AuditAttempt writes those attempt records under AttemptAction, so the count Load
 * returns grows with each call.
 */
using Dalnetix.Audit.Contract;
using Dalnetix.Notification.Sms.Contract;
using Dalnetix.Security.Service.Contract;
using System;
using System.Linq;

namespace Dalnetix.Notification.Sms
{
    public class TokenAuditPersister : IAuthorizationTokenPersister
    {
        public string Section { get; set; } = "Eforms";
        public string Action { get; set; } = "GenerateToken";
        public string AttemptAction { get; set; } = "AuthAttempt";
        protected IAuditService AuditService { get; private set; }
        protected ISecurityService SecurityService { get; set; }

        public TokenAuditPersister(IAuditService auditService, ISecurityService securityService)
        {
            AuditService = auditService;
            SecurityService = securityService;
        }

        /// <summary>
        /// Explicit interface implementation: Store and Load can be reached only through an
        /// IAuthorizationTokenPersister reference.
        /// </summary>
        void IAuthorizationTokenPersister.Store(AuthorizationToken token)
        {
            AuditService.Audit(Section, Action, token);
        }

        AuthorizationToken IAuthorizationTokenPersister.Load(AuthorizationToken ltoken)
        {
            var action = AuditService.GetAction(Action);
            var section = AuditService.GetSection(Section);
            var filter = new Dalnetix.Audit.Contract.Dto.AuditSearchFilterDto()
            {
                ActionId = action.Id,
                SectionId = section.Id,
                UserId = SecurityService.CurrentUser.Id,
                DateFrom = DateTime.Now.AddDays(-1),
                Key = "Id",
                Value = ltoken.Id
            };

            // Newest first, so if several records share the same Id, the latest one is used.
            var item = AuditService.Search(filter).OrderByDescending(x => x.Date).ToList().FirstOrDefault();
            if (item != null)
            {
                var result = new AuthorizationToken();
                var tokenItem = item.Items.Where(x => x.Key == "Token").FirstOrDefault();
                if (tokenItem == null)
                {
                    // A record without a "Token" item is treated as not found.
                    return null;
                }
                result.Token = tokenItem.Value.ToString();
                var issueDateItem = item.Items.Where(x => x.Key == "IssueDate").FirstOrDefault();
                result.IssueDate = (DateTime)issueDateItem.Value;
                var idItem = item.Items.Where(x => x.Key == "Id").FirstOrDefault();
                if (idItem == null)
                {
                    return null;
                }

                result.Id = idItem.Value.ToString();
                var toItem = item.Items.Where(x => x.Key == "To").FirstOrDefault();
                // "To" is optional; when it is absent, result.To keeps its default.
                if (toItem != null)
                {
                    result.To = toItem.Value.ToString();
                }

                // Every attempt by this user since the token's record counts. A token audited at
                // 10:00 with attempts at 10:01 and 10:03 gives Attempts = 2.
                var attempts = FindAttempts(item.Date);
                result.Attempts = attempts.Count();
                return result;
            }

            return null;
        }

        /// <summary>
        /// The passed code is not stored: the audited token carries only IssueDate set to now.
        /// </summary>
        public void AuditAttempt(AuthorizationToken code)
        {
            AuthorizationToken token = new AuthorizationToken
            {
                IssueDate = DateTime.Now
            };
            AuditService.Audit(Section, AttemptAction, token);
        }

        /// <summary>
        /// The filter has no key, so every attempt record of the current user from the given date
        /// onward is returned, whichever token it belongs to.
        /// </summary>
        protected System.Collections.Generic.IList<Dalnetix.Audit.Contract.Dto.AuditRecordDto> FindAttempts(DateTime date)
        {
            var action = AuditService.GetAction(AttemptAction);
            var section = AuditService.GetSection(Section);
            var filter = new Dalnetix.Audit.Contract.Dto.AuditSearchFilterDto()
            {
                ActionId = action.Id,
                SectionId = section.Id,
                UserId = SecurityService.CurrentUser.Id,
                DateFrom = date
            };

            return AuditService.Search(filter).OrderByDescending(x => x.Date).ToList();
        }

        public void AuditValidationResult(TokenValidationResult validationResult, AuthorizationToken attemptToken)
        {
        }
    }
}
