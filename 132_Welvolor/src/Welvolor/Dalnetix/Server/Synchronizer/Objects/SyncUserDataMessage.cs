/*
 * A message type whose topic always reads "sync.userdata".
 */
using PRIVONOR.Core.Messaging;

namespace Welvolor.Dalnetix.Server.Synchronizer.Objects
{
  public class SyncUserDataMessage : BasicMessage
  {
    public override string Topic { get => "sync.userdata"; set { } }
  }
}
