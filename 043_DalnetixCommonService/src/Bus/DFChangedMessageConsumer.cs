/*
 * Consumes df.changed bus messages by invalidating the message's DFItem in both
 * ContactSpecialProfileDataAdapter and ContactSpecialProfiles. The untyped Consume compares the
 * topic while ignoring case and hands the message to the typed overload.
 */
using PRIVONOR.Core.Messaging;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Service.Contract.ET;
using Serilog;
using System;

namespace Dalnetix.Common.Service.Bus
{
    public class DFChangedMessageConsumer : IMessageConsumer
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<DFChangedMessageConsumer>();
        public IMessageBus Bus { get; set; }

        public string Topic
        {
            get
            {
                return "df.changed";
            }
        }

        public ICacheService CacheService { get; set; }
        public ContactSpecialProfileDataAdapter ContactSpecialProfileDataAdapter { get; set; }
        public ContactSpecialProfiles ContactSpecialProfiles { get; set; }

        public object Consume(BasicMessage msg)
        {
            if (Topic.Equals(msg.Topic, StringComparison.InvariantCultureIgnoreCase))
            {
                return Consume(msg as Contract.Bus.DFChangedMessage);
            }
            else
            {
                // A message with any other topic is rejected with ArgumentException, not ignored.
                throw new ArgumentException();
            }
        }

        public object Consume(Contract.Bus.DFChangedMessage msg)
        {
            Log.Information("Message recieved: {0}", msg.DFItem.ItemId);
            // The same item is invalidated in both holders, the adapter first.
            ContactSpecialProfileDataAdapter.Invalidate(msg.DFItem);
            ContactSpecialProfiles.Invalidate(msg.DFItem);
            return true;
        }
    }
}
