/*
 * Handles "tg.changed" bus messages by checking that the sending user holds the
 * "MobileWeb.CyclePlan.All" role, opening a user scope for that user, and passing the change to
 * the cycle plan service. The change is passed on only when the message's routing key equals this
 * machine's name. Consume(BasicMessage) is the bus entry point: it runs the topic and role checks,
 * sets the static BaseUserScopeFactory.Factory, then calls the typed overload inside the scope. It
 * returns true when the user lacks the role, false when the message is routed to another machine,
 * and otherwise the service's result.
 */
using Dalnetix.CyclePlan.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Bus;
using PRIVONOR.Core.Messaging;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Security.Service.Contract;
using System;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.CyclePlan.Bus
{
    public class TGChangedMessageConsumer : IMessageConsumer
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<TGChangedMessageConsumer>();
        
        /// <summary>
        /// Compared case-insensitively with the incoming message topic, so "TG.Changed" is also
        /// accepted.
        /// </summary>
        public string Topic
        {
            get { return "tg.changed"; }
        }

        /// <summary>
        /// The bus and service properties all have public setters and are read by Consume, so each
        /// must be assigned before the first message arrives.
        /// </summary>
        public PRIVONOR.Core.Messaging.IMessageBus Bus { get; set; }
        public virtual ICacheService CacheService { get; set; }
        public virtual ICyclePlanService CyclePlanService { get; set; }
        public virtual ISecurityService SecurityService { get; set; }
        public virtual IUserScopeFactory UserScopeFactory { get; set; }

        public object Consume(BasicMessage msg)
        {
            Log.Information("Message recieved: {0} (Dalnetix.CyclePlan.Bus)", msg.Topic);
            // Any message whose topic does not match falls through to the ArgumentException below.
            if (Topic.Equals(msg.Topic, StringComparison.InvariantCultureIgnoreCase))
            {
                var user = (msg as TGChangedMessage != null) ? SecurityService.GetUser(((TGChangedMessage)msg).UserId) : null;

                // skip user without CP privileges
                if (!SecurityService.IsUserInRole(user.Login, "MobileWeb.CyclePlan.All"))
                {
                    Log.Information("....skipping CP generating for user {0} ({1}); CP module not assigned", user.Id, user.Login);
                    // Returning true here means the message is handled and no cycle plan work is
                    // done.
                    return true;
                }

                // The consumer's factory is copied into shared static state before the scope is
                // created, so every later user of BaseUserScopeFactory sees this factory.
                BaseUserScopeFactory.Factory = UserScopeFactory;
                // The scope is disposed only after the typed Consume returns, so HandleTGChange
                // runs under this user's scope.
                using (BaseUserScopeFactory.Factory.CreateScope(user))
                return Consume(msg as TGChangedMessage);
                
            }
            throw new ArgumentException();
        }

        public object Consume(TGChangedMessage msg)
        {
            Log.Information("Message recieved: {0} (Dalnetix.CyclePlan.Bus)", msg.CacheKey);

            // skip messages not meant for this web
            if (msg.RoutingKey != System.Environment.MachineName)
            {
                Log.Information("TGChangedMessageConsumer for CP; skipping - routing key = {0}, machine name = {1}", msg.RoutingKey, System.Environment.MachineName);
                // A message for another machine is answered with false rather than an exception.
                return false;
            }

            // Passes the message's user, target group, related object, value and institution flag
            // straight to HandleTGChange and returns its result.
            return this.CyclePlanService.HandleTGChange(msg.UserId, msg.TargroupId, msg.RelatedObjectId, msg.Value, msg.IsInstitution);
        }
    }
}
