/*
 * Gives access to a default bus and to buses looked up by name.
 */
namespace PRIVONOR.Core.Messaging;
public interface IMessageBusManager
{
    IMessageBus Bus { get; }
    public IMessageBus GetBus(string name);
}
