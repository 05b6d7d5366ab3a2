/*
 * Returns a new list on each read, filtered by the change-request filter type of the finder module
 * setting. The positive-key modes keep types whose TypeKey is in PersonKeys, the negative-key
 * modes drop them, and any other mode returns every type.
 */
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.ModuleSettings;

namespace dalnetix.Client.Win.Base.Services
{
    /// <summary>
    /// Person types offered in change requests, by the finder module's PersonFilterTypeForCR. Like
    /// InstitutionTypeSLFilteredByModuleSettingsForCR, the keys are applied without narrowing to the
    /// user's assignments.
    /// </summary>
    public static class LocalPersonTypeSLFilteredByModuleSettingsForCR
    {
        /// <summary>
        /// Read once, when the class is first used, so setting changes made later in the session do
        /// not reach List.
        /// </summary>
        private static readonly FinderModuleSetting ms = AppSession.Instance.GetModuleSetting<FinderModuleSetting>();

        public static List<PersonTypeVO> List
        {
            get
            {
                var allTypes = DramerexTypeSL<PersonTypeVO>.Instance.List;

                switch (ms.PersonFilterTypeForCR)
                {
                    case FinderModuleSetting.FilterType.Static:
                    case FinderModuleSetting.FilterType.ShowSelected:
                    case FinderModuleSetting.FilterType.AllowedKeys:
                        // With PersonKeys holding keys A and B, only types keyed A or B are
                        // returned; an empty key set returns an empty list.
                        return allTypes.Where(a => ms.PersonKeys.Contains(a.TypeKey)).ToList();

                    case FinderModuleSetting.FilterType.Dynamic:
                    case FinderModuleSetting.FilterType.DeniedKeys:
                        // This is the complement of the case above, so an empty key set returns
                        // every type.
                        return allTypes.Where(a => !ms.PersonKeys.Contains(a.TypeKey)).ToList();

                    default:
                        return allTypes.ToList();
                }
            }
        }
    }
}
