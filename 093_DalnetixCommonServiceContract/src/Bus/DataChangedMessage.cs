/*
 * Bus message listing changed entity ids under the fixed data.changed topic, with a helper that
 * folds several such messages into one.
 */
using Dalnetix.Core.Dto;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Core.Messaging;

namespace Dalnetix.Common.Service.Contract.Bus
{
    public class DataChangedMessage : BasicMessage
    {
        public override string Topic
        {
            get => "data.changed";
            set { /* noop */ }
        }

        public List<int> ChangedEntities { get; set; }

        /// <summary>
        /// Flattens every message's ids and drops duplicates: ids 1, 2 and ids 2, 3 give 1, 2 and 3
        /// once each; no other property is set on the result.
        /// </summary>
        public static DataChangedMessage Merge(IEnumerable<DataChangedMessage> messages)
        {
            return new DataChangedMessage { ChangedEntities = messages.SelectMany(x => x.ChangedEntities).Distinct().ToList() };
        }
    }
}
