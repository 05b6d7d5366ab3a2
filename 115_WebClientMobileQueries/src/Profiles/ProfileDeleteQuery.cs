/*
 * Carries one profile value Guid, valueid.
 */
using System;

namespace WebClient.Mobile.Queries.Profiles
{
    public class ProfileDeleteQuery
    {
        public Guid valueid { get; set; }
    }
}
