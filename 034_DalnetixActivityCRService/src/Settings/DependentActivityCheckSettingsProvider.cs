/*
 * Maps a module setting onto the dependent-activity check validator settings. The two activity
 * type keys are read as raw strings and the minutes offset is read through GetIntValue, each under
 * its own fixed setting key. The provider keeps no state between calls and builds a new settings
 * object on each parse.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.Settings;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;

namespace Dalnetix.ActivityCR.Service.Settings;

public class DependentActivityCheckSettingsProvider : BaseSettingsProvider<DependentActivityCheckValidatorSettings>
{
    private const string CheckedActivityTypeKeyKey = "checked-activity-type-key";
    private const string DependsOnActivityTypeKeyKey = "depends-on-activity-type-key";
    private const string MinutesFromDependentActivityCompletionKey = "minutes-from-dependent-activity-completion";
    public override DependentActivityCheckValidatorSettings ParseSettings(ModuleSetting o)
    {
        return new DependentActivityCheckValidatorSettings() {
            CheckedActivityTypeKey = o.GetValue(CheckedActivityTypeKeyKey),
            DependsOnActivityTypeKey = o.GetValue(DependsOnActivityTypeKeyKey),
            MinutesFromDependentActivityCompletion = o.GetIntValue(MinutesFromDependentActivityCompletionKey)
        };
    }
}
