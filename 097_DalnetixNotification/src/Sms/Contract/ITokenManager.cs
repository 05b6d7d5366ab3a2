/*
 * Declares how tokens are generated, stored and validated against a time the caller passes in;
 * Store returns a bool.
 */
using System;

namespace Dalnetix.Notification.Sms.Contract
{
    public interface ITokenManager
    {
        bool Store(AuthorizationToken token);
        TokenValidationResult Validate(AuthorizationToken token, DateTime time);
        AuthorizationToken GenerateToken();
        AuthorizationToken GenerateToken(string tokenSource, string tokenId);
    }
}
