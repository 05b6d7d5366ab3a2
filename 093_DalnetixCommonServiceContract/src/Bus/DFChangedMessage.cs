/*
 * Bus message announcing that a DF item value changed, carrying that item and the cache keys it
 * affects under a fixed topic.
 */
namespace Dalnetix.Common.Service.Contract.Bus
{
    using PRIVONOR.Core.Messaging;
    using Dalnetix.Common.Service.Contract.Dto.DF;
    using System.Collections.Generic;

    public class DFChangedMessage : BasicMessage
    {
        public DFChangedMessage()
        {
            // CacheKeys starts as an empty list rather than null.
            this.CacheKeys = new List<string>();
        }

        public override string Topic
        {
            get => "df.changed";
            // Assignments are discarded, so Topic always reads df.changed.
            set { /* noop */ }
        }

        public DFItemValueDto DFItem { get; set; }

        public IList<string> CacheKeys { get; set; }
    }
}
