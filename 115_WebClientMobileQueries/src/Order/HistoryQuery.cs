/*
 * An optional toId Guid and an fsmTypeKey string, both null when not sent.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class HistoryQuery
    {
        public Guid? toId { get; set; }
        public string fsmTypeKey { get; set; }
    }
}
