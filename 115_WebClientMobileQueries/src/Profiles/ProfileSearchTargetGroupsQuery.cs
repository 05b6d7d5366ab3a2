/*
 * A single optional period Guid, null when the caller omits it.
 */
using System;

namespace WebClient.Mobile.Queries.Profiles
{
    public class ProfileSearchTargetGroupsQuery
    {
        public Guid? periodid { get; set; }
    }
}
