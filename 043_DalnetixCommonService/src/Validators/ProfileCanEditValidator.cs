/*
 * Decides whether a dynamic-field value may be edited. It loads the item's value through DfService
 * and rejects read-only items. When the item belongs to the special target-group group, it also
 * rejects the edit if the general setting ForceDisableTGEdit is on.
 */
using System;

using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Spring.Validation;

using Dalnetix.ModuleSettings;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Common.Business.Settings;

namespace Dalnetix.Common.Service.Validators
{
    public class ProfileCanEditValidator : BaseSimpleValidator
    {
        public IMaintainDynamicValuesService DfService
        {
            get;
            set;
        }

        public GeneralSettingsProvider GeneralSettingsProvider
        {
            get;
            set;
        }

        protected override bool Validate(object objectToValidate)
        {
            if (objectToValidate == null)
            {
                // Null input throws instead of failing validation.
                throw new ArgumentNullException("objectToValidate");
            }

            var val = objectToValidate as DFValueDto;

            var itemValue = DfService.GetValue(null, val.ItemId, false);

            bool isTGForced = false;
            // Group keys are compared ignoring case under the current culture.
            if (itemValue.Group.Key.Equals(ET.DFSpecialGroups.TargetGroup.Key, StringComparison.CurrentCultureIgnoreCase)) {
                isTGForced = GeneralSettingsProvider.Settings.ForceDisableTGEdit;
            }

            return !itemValue.IsReadOnly && !isTGForced;
        }
    }
}
