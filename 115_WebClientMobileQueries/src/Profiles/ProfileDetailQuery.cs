/*
 * The itemid and targetid Guids are required; valueid is optional and null when not sent.
 */
using System;

namespace WebClient.Mobile.Queries.Profiles
{
    public class ProfileDetailQuery
    {
        public Guid? valueid { get; set; }
        public Guid itemid { get; set; }
        public Guid targetid { get; set; }
    }
}
