/*
 * Institution search criteria whose type list is narrowed by the finder module setting. The setter
 * replaces an empty list with the module-filtered list, and it intersects a non-empty list with
 * that list when the filter type is Include or Both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values.SearchObjects;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public class InstitutionSearchWinClientVO : InstitutionSearchVO
    {
        public override List<InstitutionTypeVO> InstitutionTypes
        {
            get => base.InstitutionTypes;
            set
            {
                // The value must not be null, because Any is called on it directly.
                if (!value.Any())
                    base.InstitutionTypes = InstitutionTypeSLFilteredByModuleSettings.List;
                else
                {
                    // Only types whose TypeKey appears in the filtered list are kept. For example,
                    // filtered keys {A, B} and a value with keys {B, C} give {B}. Any other filter
                    // type stores the value unchanged.
                    if (ms.InstitutionFilterType == welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting.FilterType.Include ||
                        ms.InstitutionFilterType == welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting.FilterType.Both)
                        base.InstitutionTypes =
                            value.Where(pt => InstitutionTypeSLFilteredByModuleSettings.List.Select(p => p.TypeKey).Contains(pt.TypeKey)).ToList();
                    else base.InstitutionTypes = value;
                }
            }
        }

        /// <summary>
        /// Static, so the setting is read from the session once, when the type is first used, and
        /// every instance shares it.
        /// </summary>
        private static welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting ms =
            AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting>();
    }
}
