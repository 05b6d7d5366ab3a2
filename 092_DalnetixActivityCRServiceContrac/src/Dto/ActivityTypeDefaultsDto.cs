/*
 * Default activity type for persons, institutions and others, each held as a string.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivityTypeDefaultsDto
    {
        public string PersonDefaultActivityType { get; set; }

        public string InstitutionDefaultActivityType { get; set; }

        public string OtherDefaultActivityType { get; set; }
    }
}
