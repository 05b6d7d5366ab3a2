/*
 * Contract for a handler that receives messages of one topic.
 */
namespace PRIVONOR.Core.Messaging;

public interface IMessageConsumer
{
    IMessageBus Bus { get; set; }
    string      Topic { get; }

    object Consume(BasicMessage msg);
}
