/*
 * Declares storage, lookup and auditing of authorization tokens and their validation results.
 */
namespace Dalnetix.Notification.Sms.Contract
{
    public interface IAuthorizationTokenPersister
    {
        void Store(AuthorizationToken token);
        /// <summary>
        /// Lookup takes an AuthorizationToken as its input and returns one.
        /// </summary>
        AuthorizationToken Load(AuthorizationToken authorizationToken);
        void AuditAttempt(AuthorizationToken code);
        void AuditValidationResult(TokenValidationResult validationResult, AuthorizationToken attemptToken);
    }
}
