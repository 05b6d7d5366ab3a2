/*
 * Consumes tg.changed bus messages. It removes the entry under CacheKey from CacheService, then
 * calls Remove on UserTargetGroup.ET with a UserTargetGroupKey built from the message's UserId and
 * TargroupId.
 */
using PRIVONOR.Core.Messaging;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract.ET;
using Serilog;
using System;

namespace Dalnetix.Common.Service.Bus
{
    public class TGChangedMessageConsumer : IMessageConsumer
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TGChangedMessageConsumer>();

        public IMessageBus Bus { get; set; }

        public string Topic
        {
            get
            {
                return "tg.changed";
            }
        }

        public ICacheService CacheService { get; set; }

        public object Consume(BasicMessage msg)
        {
            if (Topic.Equals(msg.Topic, StringComparison.InvariantCultureIgnoreCase))
            {
                return Consume(msg as Contract.Bus.TGChangedMessage);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        public object Consume(Contract.Bus.TGChangedMessage msg)
        {
            Log.Information("Message recieved: {0}", msg.CacheKey);
            CacheService.Remove(msg.CacheKey);
            // Both removals run for every message; the key pairs the user with the target group id
            // carried in the message.
            var k = new Contract.ET.UserTargetGroupKey(msg.UserId, msg.TargroupId);
            UserTargetGroup.ET.Remove(k);
            return true;
        }
    }
}
