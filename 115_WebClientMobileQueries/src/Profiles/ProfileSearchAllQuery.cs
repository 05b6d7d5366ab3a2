/*
 * A type string with an optional writableOnly flag and period Guid.
 */
using System;

namespace WebClient.Mobile.Queries.Profiles
{
    public class ProfileSearchAllQuery
    {
        public string type { get; set; }
        public bool? writableOnly { get; set; }
        public Guid? periodid { get; set; }
    }
}
