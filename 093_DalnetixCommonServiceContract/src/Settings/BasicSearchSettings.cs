/*
 * Four on/off switches for which extra sources a basic search looks into; all default to false.
 */
namespace Dalnetix.Common.Service.Contract.Settings
{
    public class BasicSearchSettings 
    {
        public bool SearchTextInSpec { get; set; }
        public bool SearchByProfiles { get; set; }
        public bool SearchByPersonAnnouncements { get; set; }
        public bool SearchByInstitutionAnnouncements { get; set; }
    }
}
