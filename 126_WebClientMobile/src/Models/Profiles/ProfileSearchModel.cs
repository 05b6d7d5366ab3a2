/*
 * Search result split into institution profiles and person profiles; both lists start null.
 */
using System.Collections.Generic;

namespace WebClient.Mobile.Models.Profiles
{
    public class ProfileSearchModel
    {
        public List<ProfileListModel> InstitutionProfiles { get; set; }
        public List<ProfileListModel> PersonProfiles { get; set; }
    }
}
