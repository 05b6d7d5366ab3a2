/*
 * Like InstSetTargetGroupQuery, but with an extra wksid Guid besides targetid and the flag.
 */
using System;

namespace WebClient.Mobile.Queries.Person
{
    public class PersSetTargetGroupQuery
    {
        public Guid wksid { get; set; }
        public Guid targetid { get; set; }
        public bool targetgroup { get; set; }

    }
}
