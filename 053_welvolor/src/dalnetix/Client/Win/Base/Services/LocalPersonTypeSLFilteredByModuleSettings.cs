using System.Collections.Generic;
using System.Linq;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.ModuleSettings;

namespace dalnetix.Client.Win.Base.Services
{
    /// <summary>
    /// Picks person types by the finder module's PersonFilterType, the person counterpart of
    /// InstitutionTypeSLFilteredByModuleSettings. The key-selection and default branches prefer the
    /// data-owner user's assigned person types, but fall back to the unnarrowed list when none of
    /// them match.
    /// </summary>
    public static class LocalPersonTypeSLFilteredByModuleSettings
    {
        /// <summary>
        /// Read once, when the class is first used; setting changes made later in the session do
        /// not reach List.
        /// </summary>
        private static readonly FinderModuleSetting ms = AppSession.Instance.GetModuleSetting<FinderModuleSetting>();

        public static List<PersonTypeVO> List
        {
            get
            {
                var allTypes = DramerexTypeSL<PersonTypeVO>.Instance.List;

                switch (ms.PersonFilterType)
                {
                    case FinderModuleSetting.FilterType.Static:
                    case FinderModuleSetting.FilterType.ShowSelected:
                    case FinderModuleSetting.FilterType.AllowedKeys:
                        // Only the configured keys, narrowed to the user's assigned types when any
                        // of them is among the keys.
                        var selected = allTypes.Where(a => ms.PersonKeys.Contains(a.TypeKey)).ToList();
                        var assignedSelected = NarrowToAssigned(selected);
                        return assignedSelected.Count > 0 ? assignedSelected : selected;

                    case FinderModuleSetting.FilterType.Dynamic:
                    case FinderModuleSetting.FilterType.DeniedKeys:
                        // Excludes by key. With no configured keys, every type is returned.
                        return allTypes.Where(a => !ms.PersonKeys.Contains(a.TypeKey)).ToList();

                    default:
                        // With no assigned person type, the user sees every type.
                        var assigned = NarrowToAssigned(allTypes);
                        return assigned.Count > 0 ? assigned : allTypes.ToList();
                }
            }
        }

        private static List<PersonTypeVO> NarrowToAssigned(IEnumerable<PersonTypeVO> types)
        {
            var userTypes = TypeAssignmentBO.GetAssignedTypesByUserAndKey(AppSession.Instance.DataOwnerUser.Values,
                TypeVO.TypeGroup.Persons, System.DateTime.Now, System.DateTime.Now);
            // Matches by Id, like the institution list.
            return types.Where(x => userTypes.Any(y => y.Id == x.Id)).ToList();
        }
    }
}
