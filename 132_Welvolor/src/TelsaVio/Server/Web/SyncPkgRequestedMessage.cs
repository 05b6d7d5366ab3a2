/*
 * Holds a logged-in user together with a new random token and a sync client record. It also
 * defines a message whose topic always reads "sync.pkgreq", and any value assigned to Topic is
 * ignored.
 */
using System;
using PRIVONOR.Core.Messaging;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace TelsaVio.Server.Web
{
    public class UserLoginInfo
    {
        public UserBO User { get; }
        public Guid Token { get; } = Guid.NewGuid();
        public SystemInfoVO.SyncClient Client { get; set; } = new SystemInfoVO.SyncClient();

        public UserLoginInfo(UserBO pUser)
        {
            User = pUser;
        }

        public UserLoginInfo(UserBO pUser, Guid pClientId)
        {
            User = pUser;
            // Builds the client record from the given client id and the user's own id and login
            // name, so pUser and its Values must be non-null.
            Client = new SystemInfoVO.SyncClient(pClientId, pUser.Values.Id, pUser.Values.LoginName);
        }
    }
}

namespace Welvolor.Dalnetix.Server.Synchronizer.Objects
{
  public class SyncPkgRequestedMessage : BasicMessage
  {
    public override string Topic { get => "sync.pkgreq"; set { } }
  }
}
