/*
 * Extends the base strategy so that every generated code is persisted and every validation outcome
 * is audited.
 */
using System;

using Dalnetix.Notification.Sms.Contract;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
namespace Dalnetix.Notification.Sms
{
    public class TableTokenStrategy : BaseTokenStrategy
    {
        public TableTokenStrategy(IAuthorizationTokenPersister persister) : base(persister)
        {

        }
    
        public override AuthorizationToken GenerateToken(string tokenSource, string tokenId)
        {
            // The base call already sets Source and Id. The issue time is then replaced with its
            // ToUtcKind form before Store, which also assigns AuditId.
            var authToken = base.GenerateToken(tokenSource, tokenId);

            authToken.IssueDate = DateTime.Now.ToUtcKind();
            authToken.Source = tokenSource;
            authToken.Id = tokenId;
            
            Persister.Store(authToken);       

            return authToken;
        }
        public override TokenValidationResult Validate(AuthorizationToken authtoken)
        {
            var rv = base.Validate(authtoken);
            // Runs after base.Validate because the attempt's AuditItemId is assigned during that
            // call.
            Persister.AuditValidationResult(rv, authtoken);
            return rv;
        }
    }
}
