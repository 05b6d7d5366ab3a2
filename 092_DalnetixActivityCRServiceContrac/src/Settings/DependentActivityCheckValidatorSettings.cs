/*
 * Settings for a dependency check between two activity type keys, with an interval in minutes
 * counted from completion.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Settings
{
    public class DependentActivityCheckValidatorSettings
    {
        public string CheckedActivityTypeKey { get; set; }
        public string DependsOnActivityTypeKey { get; set; }
        public int MinutesFromDependentActivityCompletion { get; set; }
    }
}
