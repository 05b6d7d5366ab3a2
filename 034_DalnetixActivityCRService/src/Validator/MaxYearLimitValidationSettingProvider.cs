/*
 * Builds the yearly-cap settings from a module setting's XML. It first reads the accepted state
 * GUIDs under the root, then makes one validation entry for each item element under
 * checked-activity-types.
 */
using System;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class MaxYearLimitValidationSettingProvider : BaseSettingsProvider<MaxYearLimitValidationSettingDto>
    {
        public override MaxYearLimitValidationSettingDto ParseSettings(ModuleSetting ms)
        {
            var settings = new MaxYearLimitValidationSettingDto
            {
                CheckedActivityTypes = new List<MaxYearLimitValidationSettingDto.ValidationType>()
            };

            // Unlike checked-activity-types, the accepted-state-ids element is not null-checked,
            // so if it is absent a NullReferenceException is thrown. Each id text must parse as a
            // Guid, or new Guid throws a FormatException.
            settings.AcceptedStateIds =
                ms.Data.Root.Element("accepted-state-ids").Elements("id").Select(el => new Guid(el.Value)).ToList();

            var checkedActivityTypesEl = ms.Data.Root.Element("checked-activity-types");
            // Without this element the list stays empty, so the validator treats every activity
            // type as unchecked.
            if (checkedActivityTypesEl != null)
            {
                foreach (var el in checkedActivityTypesEl.Elements("item"))
                {
                    // Each item needs error-message and validated-type-id attributes and a
                    // checked-type-ids child. If any of these is missing, reading Value or calling
                    // Elements on null throws.
                    var item = new MaxYearLimitValidationSettingDto.ValidationType
                    {
                        ErrorMessage = el.Attribute("error-message").Value,
                        ValidatedTypeId = new Guid(el.Attribute("validated-type-id").Value),
                        CheckedTypeIds = el.Element("checked-type-ids").Elements("id").Select(elChild => new Guid(elChild.Value)).ToList()
                    };
                    settings.CheckedActivityTypes.Add(item);
                }
            }

            return settings;
        }
    }
}
