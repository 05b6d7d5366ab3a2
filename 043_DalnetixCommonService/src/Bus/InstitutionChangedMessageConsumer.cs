/*
 * Handles InstitutionChangedMessage by removing the cache entry keyed by CacheSection plus the
 * message Id, such as "InstitutionDetail_" followed by that Id; nothing else is evicted.
 */
using PRIVONOR.Core.Messaging;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract.Bus;
using Serilog;

namespace Dalnetix.Common.Service.Bus
{
    public class InstitutionChangedMessageConsumer : BaseMessageConsumer<InstitutionChangedMessage>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<InstitutionChangedMessageConsumer>();

        public static readonly string CacheSection = "InstitutionDetail_";

        public ICacheService CacheService { get; set; }

        public override object Consume(InstitutionChangedMessage msg)
        {
            Log.Information("Message recieved: {0}", msg.Id);
            CacheService.Remove(CacheSection + msg.Id);
            return true;
        }
    }
}
