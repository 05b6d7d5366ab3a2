/*
 * Same fields as ProfileDetailQuery plus a profilevalue, which is always held as text.
 */
using System;

namespace WebClient.Mobile.Queries.Profiles
{
    public class ProfileUpdateQuery
    {
        public Guid? valueid { get; set; }
        public Guid itemid { get; set; }
        public Guid targetid { get; set; }
        public string profilevalue { get; set; }
    }
}
