/*
 * Consumes cache.invalidate bus messages. A message naming a cache key removes just that entry
 * from CacheService; a null or empty key clears the whole cache. The untyped Consume compares the
 * topic while ignoring case and hands the message to the typed overload.
 */
using PRIVONOR.Core.Messaging;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Server;
using Serilog;
using System;

namespace Dalnetix.Common.Service.Bus
{
    public class InvalidateCacheMessageConsumer : IMessageConsumer
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<InvalidateCacheMessageConsumer>();

        public IMessageBus Bus { get; set; }

        public string Topic
        {
            get
            {
                return "cache.invalidate";
            }
        }

        public ICacheService CacheService { get; set; }
        public ICacheService UserCacheService { get; set; }

        public object Consume(BasicMessage msg)
        {
            if (Topic.Equals(msg.Topic, StringComparison.InvariantCultureIgnoreCase))
            {
                return Consume(msg as InvalidateCacheMessage);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        public object Consume(InvalidateCacheMessage msg)
        {
            Log.Information("Message recieved: {0}", msg.CacheKey);
            // A message without a key clears all of CacheService; UserCacheService is not touched
            // here.
            if (!String.IsNullOrEmpty(msg.CacheKey))
            {
                CacheService.Remove(msg.CacheKey);
            }
            else
            {
                CacheService.Clear();
            }
            return true;
        }
    }
}
