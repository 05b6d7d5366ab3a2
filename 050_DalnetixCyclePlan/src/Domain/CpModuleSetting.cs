/*
 * Typed view over stored module data. The constructor takes the Data of a given setting, and each
 * property reads one key through the base getters. GetBoolValue gets true as its second argument
 * for the general default key and false for the history force key.
 */
using Dalnetix.Common.Domain;

namespace Dalnetix.CyclePlan.Domain;

public class CpModuleSetting : ModuleSetting
{
    public const string FinalStatesKey = "final-states";
    public const string PeriodHistoryCountKey = "period-history-count";

    public const string UseGeneralDefaultKey = "use-general-default";

    public const string UseHistoryForceKey = "use-history-force";

    public override string SettingsKey => "CYCLEPLAN_SETTINGS";

    public CpModuleSetting(ModuleSetting ms)
    {
        Data = ms.Data;
    }

    public IEnumerable<string> FinalStates => GetKeyListValue(FinalStatesKey);

    public int PeriodHistoryCount => GetIntValue(PeriodHistoryCountKey);

    public bool UseGeneralDefault => GetBoolValue(UseGeneralDefaultKey, true);
    public bool UseHistoryForce => GetBoolValue(UseHistoryForceKey, false);
}
