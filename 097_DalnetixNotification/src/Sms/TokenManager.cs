/*
 * Facade that hands code generation and validation to a TokenStrategy and storage to a persister.
 */
using Dalnetix.Notification.Sms.Contract;
using System;

namespace Dalnetix.Notification.Sms
{
    public class TokenManager : ITokenManager
    {
        public TokenManager(IAuthorizationTokenPersister persister, TokenStrategy tokenStrategy)
        {
            Persister = persister;
            TokenStrategy = tokenStrategy;
        }

        public IAuthorizationTokenPersister Persister { get; private set; }

        public TokenStrategy TokenStrategy { get; private set; }

        public AuthorizationToken GenerateToken()
        {
            return TokenStrategy.GenerateToken();
        }

        /// <summary>
        /// With TableTokenStrategy this overload already persists the token.
        /// </summary>
        public AuthorizationToken GenerateToken(string tokenSource, string tokenId)
        {
            return TokenStrategy.GenerateToken(tokenSource, tokenId);
        }

        public bool Store(AuthorizationToken token)
        {
            Persister.Store(token);
            // Reports true whenever the persister's Store returns without throwing.
            return true;
        }

        public TokenValidationResult Validate(AuthorizationToken token, DateTime time)
        {
            return TokenStrategy.Validate(token);
        }
    }
}
