/*
 * Two static classes each expose a List property that filters the shared institution type list
 * using a finder module setting, fetched once per class into a static field. The first class uses
 * InstitutionFilterType, and in Static or default mode it narrows the result to the data-owner
 * user's assigned types whenever any match. The second uses InstitutionFilterTypeForCR and filters
 * by key only. Every read of List recomputes the result.
 */
using System.Linq;

namespace dalnetix.Client.Win.Base.Services
{
    public static class InstitutionTypeSLFilteredByModuleSettings
    {
        /// <summary>
        /// Fetched during class initialization, so AppSession.Instance must be able to supply the
        /// setting before List is first read.
        /// </summary>
        private static welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting ms = TelsaVio.Client.Win.Base.Services.AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting>();
        public static System.Collections.Generic.List<TelsaVio.Core.Values.InstitutionTypeVO> List
        {
            get
            {
                switch (ms.InstitutionFilterType)
                {
                    case welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting.FilterType.Static:
                        // These are the Institutions types assigned to the data-owner user, with
                        // both date arguments set to now.
                        var userInstitutions2 = welvolor.dalnetix.Core.Objects.TypeAssignmentBO.GetAssignedTypesByUserAndKey( TelsaVio.Client.Win.Base.Services.AppSession.Instance.DataOwnerUser.Values, TelsaVio.Core.Values.TypeVO.TypeGroup.Institutions, System.DateTime.Now, System.DateTime.Now);
                        var staticFilteredList = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.InstitutionTypeVO>.Instance.List.Where(a => ms.InstitutionKeys.Contains(a.TypeKey));
                        
                        var foundstatic = staticFilteredList.Where(x => userInstitutions2.Any(y => y.Id == x.Id));

                        // Assigned types are matched by Id. For example, with keys A, B and C, a
                        // user assigned only B gets [B], and a user assigned none of them gets [A,
                        // B, C].
                        if (foundstatic.Any())
                        {
                            return foundstatic.ToList();
                        }
                        
                        return staticFilteredList.ToList();

                    case welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting.FilterType.Dynamic:
                        // Dynamic mode does the inverse: it drops the listed keys and ignores user
                        // assignments.
                        return welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.InstitutionTypeVO>.Instance.List.Where(a => !ms.InstitutionKeys.Contains(a.TypeKey)).ToList();

                    default:
                        // Any other mode skips key filtering and applies the same
                        // assigned-or-everything fallback to the full list.
                        var alllist = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.InstitutionTypeVO>.Instance.List;
                        var userInstitutions = welvolor.dalnetix.Core.Objects.TypeAssignmentBO.GetAssignedTypesByUserAndKey( TelsaVio.Client.Win.Base.Services.AppSession.Instance.DataOwnerUser.Values, TelsaVio.Core.Values.TypeVO.TypeGroup.Institutions, System.DateTime.Now, System.DateTime.Now);
                        var foundlist = alllist.Where(x => userInstitutions.Any(y => y.Id == x.Id)).ToList();

                        if (foundlist.Count > 0)
                        {
                            return foundlist.ToList();
                        }
                        
                        return alllist.ToList();
                }
            }
        }
    }
    public static class InstitutionTypeSLFilteredByModuleSettingsForCR
    {
        private static welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting ms = TelsaVio.Client.Win.Base.Services.AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting>();
        public static System.Collections.Generic.List<TelsaVio.Core.Values.InstitutionTypeVO> List
        {
            get
            {
                // This switch follows the same pattern as the first class, but on the CR filter
                // type and without the user-assignment step.
                switch (ms.InstitutionFilterTypeForCR)
                {
                    case welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting.FilterType.Static:
                        return welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.InstitutionTypeVO>.Instance.List.Where(a => ms.InstitutionKeys.Contains(a.TypeKey)).ToList();

                    case welvolor.dalnetix.Core.Values.ModuleSettings.FinderModuleSetting.FilterType.Dynamic:
                        return welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.InstitutionTypeVO>.Instance.List.Where(a => !ms.InstitutionKeys.Contains(a.TypeKey)).ToList();

                    default:
                        // This returns Instance.List as it is, while the other branches build a
                        // new list with ToList.
                        return welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.InstitutionTypeVO>.Instance.List;
                }
            }
        }
    }
}
