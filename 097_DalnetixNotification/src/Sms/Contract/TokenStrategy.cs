/*
 * Defines how codes are generated and validated, so TokenManager can delegate to any
 * implementation.
 */
namespace Dalnetix.Notification.Sms.Contract
{
    public abstract class TokenStrategy
    {
        public abstract AuthorizationToken GenerateToken();

        public abstract AuthorizationToken GenerateToken(string TokenSource, string tokenId);

        public abstract TokenValidationResult Validate(AuthorizationToken token);
    }
}
