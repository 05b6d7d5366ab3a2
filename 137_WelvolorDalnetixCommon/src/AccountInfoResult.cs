using System;

namespace Welvolor.Dalnetix.Common
{
    /// <summary>
    /// Snapshot of <c>/api/account/info</c>, for the SSO-session handshake ("is
    /// this token valid, for whom").
    /// </summary>
    public sealed class AccountInfoResult
    {
        public bool IsAuthenticated { get; set; }
        public AccountInfoUser User { get; set; }

        /// <summary>
        /// The Inception-ID user a token is acting on behalf of, or null.
        /// </summary>
        public AccountInfoImpersonator Impersonator { get; set; }
    }

    public sealed class AccountInfoUser
    {
        public Guid Id { get; set; }
        public string Login { get; set; }
    }

    /// <summary>
    /// Id is nullable, so an impersonator can be given by login alone.
    /// </summary>
    public sealed class AccountInfoImpersonator
    {
        public Guid? Id { get; set; }
        public string Login { get; set; }
        public string Name { get; set; }
    }
}
