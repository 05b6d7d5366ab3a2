/*
 * Issues six-digit numeric codes and checks submitted codes against the persisted copy.
 * GenerateToken draws the code and stamps the local issue time, and the two-argument overload also
 * tags it with a source and id. Validate loads the stored token through the persister and records
 * the attempt. It then rejects a code in a fixed order: missing, too many attempts, expired, wrong
 * code.
 */
using System;
using System.Security.Cryptography;
using Dalnetix.Notification.Sms.Contract;

namespace Dalnetix.Notification.Sms
{
    public class BaseTokenStrategy : TokenStrategy
    {
        protected Random Random { get; }
        protected IAuthorizationTokenPersister Persister { get; }
        /// <summary>
        /// Lifetime in minutes checked by Validate; subclasses can change it.
        /// </summary>
        protected int TokenMinutesToLive { get; set; } = 360;

        public BaseTokenStrategy(IAuthorizationTokenPersister persister)
        {
            this.Random = new Random();
            this.Persister = persister;
        }

        public override AuthorizationToken GenerateToken()
        {
            AuthorizationToken rv = new AuthorizationToken();
            // The upper bound is exclusive, so values run from 0 to 999999, and the format pads
            // them to six digits: 4217 becomes 004217.
            var generatedNumber = RandomNumberGenerator.GetInt32(0, 1000000);
            var formatedString = $"{generatedNumber.ToString("000000")}";
            rv.Token = formatedString;
            rv.IssueDate = DateTime.Now;
            return rv;
        }

        public override AuthorizationToken GenerateToken(string tokenSource, string tokenId)
        {
            var rv = GenerateToken();
            rv.Source = tokenSource;
            rv.Id = tokenId;
            return rv;
        }

        public override TokenValidationResult Validate(AuthorizationToken authtoken)
        {
            AuthorizationToken token = null;

            if (authtoken == null || string.IsNullOrEmpty(authtoken.Token) || string.IsNullOrEmpty(authtoken.Id))
            {
                return TokenValidationResult.Failed(SR.Token_Missing);
            }

            // Load runs before AuditAttempt, so the stored Attempts count leaves out the current
            // try; a count above 3 means at least four earlier attempts were recorded.
            token = Persister.Load(authtoken);
            Persister.AuditAttempt(authtoken);

            // Copies the stored recipient onto the caller's token before any check, or null when
            // nothing was loaded.
            authtoken.To = token?.To;

            if (token == null)
            {
                return TokenValidationResult.Failed(SR.Token_Missing);
            }

            if (token.Attempts > 3)
            {
                return TokenValidationResult.Failed(SR.Token_Attempts);
            }

            // Fails when the code was issued before now minus the lifetime: a code issued at 10:00
            // with 360 minutes, checked at 16:01, is compared against 10:01 and fails.
            if (token.IssueDate.ToUniversalTime() < DateTime.Now.AddMinutes(-1 * TokenMinutesToLive).ToUniversalTime())
            {
                return TokenValidationResult.Failed(SR.Token_Late);
            }

            if (token.Token.Equals(authtoken.Token, StringComparison.InvariantCultureIgnoreCase) == false)
            {
                return TokenValidationResult.Failed(SR.Token_Code);
            }
            
            return TokenValidationResult.OK();
        }
    }
}
