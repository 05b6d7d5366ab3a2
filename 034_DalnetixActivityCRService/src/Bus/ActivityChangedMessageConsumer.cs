/*
 * Evicts a user's cached data when an "activity.changed" message arrives. The generic Consume
 * checks the topic case-insensitively and passes the message to the typed overload. That overload
 * first drops the user's cached activity plan, then removes one per-day cache entry for each day
 * from DateFrom through DateTo.
 */
using System;
using System.Linq;
using PRIVONOR.Core.Messaging;
using Dalnetix.ActivityCR.Service.Contract.Bus;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dto;
using Serilog;

namespace Dalnetix.ActivityCR.Service.Bus
{
    public class ActivityChangedMessageConsumer : IMessageConsumer
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ActivityChangedMessageConsumer>();

        public IMessageBus Bus { get; set; }
        public string Topic => "activity.changed";
        public ICacheService CacheService { get; set;}

        public object Consume(BasicMessage msg)
        {
            if (this.Topic.Equals(msg.Topic, StringComparison.InvariantCultureIgnoreCase))
            {
                return Consume(msg as ActivityChangedMessage);
            }
            // A message with any other topic is rejected with an exception rather than ignored.
            throw new ArgumentException();
        }

        public object Consume(ActivityChangedMessage msg)
        {
            Log.Information($"Message recieved: date='{msg.DateFrom}', user='{msg.UserId}', activity='{msg.ActivityId}'");
            RemoveActivityPlanForUser(msg);
            DateTime dt = msg.DateFrom;
            // A do-while runs at least once, so the DateFrom entry is removed even if DateTo is
            // earlier. For example, DateFrom Mon 08:00 and DateTo Wed 09:00 give keys for Mon, Tue
            // and Wed at 08:00.
            do
            {
                // The key uses the full tick count of dt, time of day included.
                string key = $"@@CS_{dt.Ticks}_{msg.UserId}";
                CacheService.Remove(key);
                dt=dt.AddDays(1);
            } while (dt <= msg.DateTo);
            return true;
        }

        private void RemoveActivityPlanForUser(ActivityChangedMessage msg)
        {
            // The whole cached plan for the user is dropped whenever it is cached, since a newly
            // created or moved activity may not be in it yet.
            string key = $"ActivityPlan_{msg.UserId}_ACTIVITYPLAN";
            var res = this.CacheService.Get<ActivityPagedDataDto<ScheduleDaySimpleDto>>(key);
            if (res != null)
            {
                Log.Information($"Removing data from cache '{key}'.");
                this.CacheService.Remove(key);
            }
        }
    }
}
