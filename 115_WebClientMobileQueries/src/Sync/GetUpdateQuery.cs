/*
 * A single lastupdate DateTime, which reads as DateTime.MinValue when unset.
 */
using System;

namespace WebClient.Mobile.Queries.Sync
{
    public class GetUpdateQuery
    {
        public DateTime lastupdate { get; set; }

    }
}
