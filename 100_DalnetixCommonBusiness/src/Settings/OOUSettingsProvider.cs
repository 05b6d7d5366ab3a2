/*
 * Reads OOUSettings from a module setting: a profile Guid and a list of rejected values, each
 * paired with the denied actions read from the same setting.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Business.Settings
{
    public class OOUSettingsProvider: BaseSettingsProvider<OOUSettings>
    {
        public const string ProfileIdKey = "profile-id";
        public const string RejectedValuesKey = "rejected-values";
        public const string DeniedActionsKey = "denied-actions";

        public override OOUSettings ParseSettings(ModuleSetting ms)
        {
            OOUSettings settings = new OOUSettings();
            settings.ProfileId = ms.GetGuidValue(ProfileIdKey);

            // The denied-actions list is read once, and that one list instance is given to every
            // rejected value, so changing it through one entry changes it for all of them.
            var deniedActions = ms.GetItemListAttrValue(DeniedActionsKey).ToList();
            var valueList = ms.GetKeyListValue(RejectedValuesKey);
            // With no rejected-value keys the list ends up empty rather than null.
            settings.RejectedValues = new List<RejectedValue>();

            foreach (var value in valueList)
            {
                RejectedValue rejectedValue = new RejectedValue();
                rejectedValue.Value = value;
                rejectedValue.DeniedActions = deniedActions; 
                settings.RejectedValues.Add(rejectedValue);
            }
            return settings;
        }
    }
}
