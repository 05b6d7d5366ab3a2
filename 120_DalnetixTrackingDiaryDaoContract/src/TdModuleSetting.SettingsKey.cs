/*
 * Reuses an existing ModuleSetting's Data under the fixed key MOBILE_TD_SETTINGS; passing null
 * throws.
 */
using Dalnetix.Common.Domain;
namespace Dalnetix.TrackingDiary.Dao.Contract.Domain;

public class TdModuleSetting : ModuleSetting
{
    public override string SettingsKey => "MOBILE_TD_SETTINGS";

    public TdModuleSetting(ModuleSetting ms)
    {
        this.Data = ms.Data;
    }
}
