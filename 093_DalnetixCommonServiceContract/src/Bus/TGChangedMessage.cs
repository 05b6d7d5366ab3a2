/*
 * Bus message on the fixed tg.changed topic carrying a boolean value, related object, target group
 * and user ids, a cache key and an institution flag; setting Topic does nothing.
 */
using System;
using PRIVONOR.Core.Messaging;

namespace Dalnetix.Common.Service.Contract.Bus
{
    public class TGChangedMessage : BasicMessage
    {
        public override string Topic
        {
            get => "tg.changed";
            set { /* noop */ }
        }

        public bool Value { get; set; }

        public Guid RelatedObjectId { get; set; }

        public Guid TargroupId { get; set; }

        public Guid UserId { get; set; }

        public string CacheKey { get; set; }

        public bool IsInstitution { get; set; }
    }
}
