/*
 * A required id Guid and type string with an optional all flag.
 */
using System;

namespace WebClient.Mobile.Queries.Profiles
{
    public class ProfileSearchQuery
    {
        public Guid id { get; set; }
        public string type { get; set; }
        public bool? all { get; set; }
    }
}
