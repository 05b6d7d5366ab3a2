/*
 * Signs a user name in, optionally with a persistent cookie, and signs out.
 */
namespace Dalnetix.Security.Service.Contract
{
    public interface IFormsAuthenticationService
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }
}
