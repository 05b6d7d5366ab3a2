/*
 * Pairs one itemid and profilevalue string with lists of institution and person Guids; either list
 * may be null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Profiles
{
    public class ProfileUpdateBulkQuery
    {
        public List<Guid> instid { get; set; }
        public List<Guid> personid { get; set; }
        public Guid itemid { get; set; }
        public string profilevalue { get; set; }
    }
}
