/*
 * Consumes object.changed bus messages by removing the entry under the message's CacheKey from
 * CacheService. A topic that differs, ignoring case, is rejected with ArgumentException.
 */
using PRIVONOR.Core.Messaging;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Server;
using Serilog;
using System;

namespace Dalnetix.Common.Service.Bus
{
    public class ObjectChangedMessageConsumer : IMessageConsumer
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ObjectChangedMessageConsumer>();

        public IMessageBus Bus { get; set; }

        public string Topic
        {
            get
            {
                return "object.changed";
            }
        }

        public ICacheService CacheService { get; set; }

        public object Consume(BasicMessage msg)
        {
            if (Topic.Equals(msg.Topic, StringComparison.InvariantCultureIgnoreCase))
            {
                return Consume(msg as ObjectChangedMessage);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        public object Consume(ObjectChangedMessage msg)
        {
            Log.Information("Message recieved: {0}", msg.CacheKey);
            // Unlike the cache.invalidate consumer, an empty key goes to Remove as is and never
            // clears the whole cache.
            CacheService.Remove(msg.CacheKey);
            return true;
        }
    }
}
