/*
 * Pairs a targetid Guid with the boolean targetgroup value for it.
 */
using System;

namespace WebClient.Mobile.Queries.Institution
{
    public class InstSetTargetGroupQuery
    {
        public Guid targetid { get; set; }
        public bool targetgroup { get; set; }
    }
}
