using System;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// The headers of an e-mail in the mailbox and its index there.
    /// </summary>
    public class EmailItem
    {
        public int Index { get; set; }
        public string Id { get; set; }
        public string Subject { get; set; }
        public string Sender { get; set; }
        public DateTime Delivered { get; set; }
    }
}
