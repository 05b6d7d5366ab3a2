/*
 * Enumerates outcome codes; OK comes first, so it is the default value zero.
 */
namespace EServer.Utils
{
    public enum ErrorStatus
    {
        OK,
        MissingParameters,
        Connection,
        eServer,
        Parse,
        JObjectStructure,
        AlreadyLoggedIn,
        NotLoggedIn,
        Unhandled,
        Unspecified
    }
}
