/*
 * Lists login outcomes on a byte base type, numbered implicitly from LoggedSuccessfully at 0 to
 * ErrorOnlineSql at 7.
 */
namespace TelsaVio.Core.Values
{
    public enum LoginResult : byte
    {
        LoggedSuccessfully,
        BadPassword,
        PasswordExpired,
        TooMuchAttempts,
        UnknownDomainName,
        AccountLockedOut,
        ErrorOnline,
        ErrorOnlineSql
    }
}
