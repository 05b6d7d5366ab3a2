/*
 * Base for messages: subclasses must implement Topic; RoutingKey and Id can be overridden.
 */
namespace PRIVONOR.Core.Messaging
{
    public abstract class BasicMessage
    {
        public abstract string Topic { get; set; }
        public virtual string RoutingKey { get; set; }

        public virtual string Id { get; set; }
    }
}
