/*
 * Handles request messages for one topic and returns a reply message.
 */
namespace PRIVONOR.Core.Messaging;

public interface IRemoteProcessor
{
    string Topic { get; }

    BasicMessage ProcessCall(BasicMessage msg);
}
