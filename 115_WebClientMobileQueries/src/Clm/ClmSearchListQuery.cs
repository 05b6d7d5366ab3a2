using System;

namespace WebClient.Mobile.Queries.Clm
{
    /// <summary>
    /// CLM presentations valid from the given date on, for the client's media list.
    /// </summary>
    public class ClmSearchListQuery
    {
        public DateTime datefrom { get; set; }
    }
}
