/*
 * Registers the services behind the mobile client's person and institution search, its search
 * settings, and the export and workbook tools in a Spring.NET application context. Each
 * registration names an object and wires its properties either to literal values or to other
 * objects by their registered names. The search services share one SearchSettingsProvider, which
 * is backed by a SearchSettings object built from three LastVisitLevel entries.
 */
using System.Linq;
using Spring.FluentContext;
using Dalnetix.TerritoryManagement.Contract.Settings;
using Dalnetix.TerritoryManagement;
using Dalnetix.TerritoryManagement.Settings;
using Dalnetix.Tools.Service;
using Spring.FluentContext.Binders;
using Spring.FluentContext.Definitions;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Only adds definitions to the given context and returns nothing. Each name passed to
        /// ToRegistered must match an object registered in the same context under exactly that
        /// name.
        /// </summary>
        public static void Init_services_tm(Spring.Context.IConfigurableApplicationContext ctx)
        {
            // The property name and the registered name can differ. For example, WorkplaceDao here
            // receives the object named WorkplaceWithCountersDao, and DFService receives
            // MaintainDynamicValuesService.
            ContextRegistrations.RegisterNamed<PersonSearchExtService>(ctx, "PersonSearchExtService")
                .BindProperty(x => x.ManageContactDetailService).ToRegistered("ManageContactDetailService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService")
                .BindProperty(x => x.SearchSettingsProvider).ToRegistered("SearchSettingsProvider")
                .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
                .BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceWithCountersDao")
                .BindProperty(x => x.ContactHourDao).ToRegistered("ContactHourDao")
                .BindProperty(x => x.UserDao).ToRegistered("UserDao")
                .BindProperty(x => x.UPService).ToRegistered("UniversalProfilesService");

            // Unlike the person search, WorkplaceDao receives the plain WorkplaceDao, and
            // InstitutionDao receives the object named InstitutionWithCountersDao.
            ContextRegistrations.RegisterNamed<InstitutionSearchExtService>(ctx, "InstitutionSearchExtService")
                .BindProperty(x => x.ManageContactDetailService).ToRegistered("ManageContactDetailService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService")
                .BindProperty(x => x.SearchSettingsProvider).ToRegistered("SearchSettingsProvider")
                .BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
                .BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionWithCountersDao")
                .BindProperty(x => x.ContactHourDao).ToRegistered("ContactHourDao")
                .BindProperty(x => x.LinkUserRelDao).ToRegistered("LinkUserRelDao")
                .BindProperty(x => x.LinkBeitypeRelDao).ToRegistered("LinkBeitypeRelDao")
                .BindProperty(x => x.LinkOrgUnitRelDao).ToRegistered("LinkOrgUnitRelDao")
                .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
                .BindProperty(x => x.CatchmentPharmacyDao).ToRegistered("CatchmentPharmacyDao");

            // SettingsKey is bound as a fixed string value, not as a reference. The bean
            // registered as SearchSettings is supplied as DefaultSettings.
            ContextRegistrations.RegisterNamed<SearchSettingsProvider>(ctx, "SearchSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_SEARCH_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToRegistered("SearchSettings")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            // The LastVisitLevels list keeps the argument order, so it holds LastVisitLevel1, then
            // LastVisitLevel2, then LastVisitLevel3.
            ContextRegistrations.RegisterNamed<SearchSettings>(ctx, "SearchSettings")
                .BindProperty(x => x.SearchByProfiles).ToValue(true)
                .BindProperty(x => x.SearchByLastVisit).ToValue(true)
                .BindProperty(x => x.LastVisitLevels).ToList(
                    Def.Reference<LastVisitLevel>("LastVisitLevel1"),
                    Def.Reference<LastVisitLevel>("LastVisitLevel2"),
                    Def.Reference<LastVisitLevel>("LastVisitLevel3"));

            #region LastVisitLevels

            // Only From is set, so To keeps whatever default LastVisitLevel gives it.
            ContextRegistrations.RegisterNamed<LastVisitLevel>(ctx, "LastVisitLevel1")
                .BindProperty(x => x.Category).ToValue(0)
                .BindProperty(x => x.From).ToValue(20);

            // This is the only level that sets both bounds, with From 30 and To 21.
            ContextRegistrations.RegisterNamed<LastVisitLevel>(ctx, "LastVisitLevel2")
                .BindProperty(x => x.Category).ToValue(1)
                .BindProperty(x => x.From).ToValue(30)
                .BindProperty(x => x.To).ToValue(21);

            // Only To is set, so From keeps the type's default.
            ContextRegistrations.RegisterNamed<LastVisitLevel>(ctx, "LastVisitLevel3")
                .BindProperty(x => x.Category).ToValue(2)
                .BindProperty(x => x.To).ToValue(31);

            #endregion LastVisitLevels
        }
        /// <summary>
        /// Only adds definitions to the given context. The DAO names must be registered in the same
        /// context for these references to resolve.
        /// </summary>
        public static void Init_services_tools(Spring.Context.IConfigurableApplicationContext ctx)
        {
            ContextRegistrations.RegisterNamed<ToolsService>(ctx, "ToolsService")
                .BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
                .BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao");
            ContextRegistrations.RegisterNamed<ExportService>(ctx, "ExportService")
                .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService");
            // AsPrototype makes every request for ExcelWorkbook build a new instance, so no state
            // in a workbook is shared between callers.
            ContextRegistrations.RegisterNamed<ExcelWorkbook>(ctx, "ExcelWorkbook").AsPrototype();
        }
    }
}
