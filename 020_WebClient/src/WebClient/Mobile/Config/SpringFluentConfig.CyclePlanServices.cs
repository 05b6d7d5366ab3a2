/*
 * Registers the cycle-plan objects in a Spring.NET application context through the fluent API,
 * wiring each one by setting its properties. Each dependency is referenced by its registered name,
 * so collaborators registered in other parts of the context are shared with this module.
 * CyclePlanService sits at the centre: ManageCyclePlanService and the TG message consumer receive
 * it, and CyclePlanService itself receives CyclePlanHelper and the settings provider. The settings
 * provider in turn receives the default settings object registered here.
 */
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Audit.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.CyclePlan;
using Dalnetix.CyclePlan.Bus;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Dao.Contract;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.CyclePlan.Helper;
using Dalnetix.CyclePlan.Settings;
using Dalnetix.CyclePlan.StateMachine;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Tools.Service.Contract;
using Spring.Context;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;

namespace WebClient.Mobile.Config;

public partial class SpringFluentConfig
{
	/// <summary>
	/// References are resolved when objects are created, not at registration, so CyclePlanService
	/// can point at "CyclePlanHelper" and "CpSettingsProvider" before they are registered below.
	/// Every name passed to ToRegistered must exist in ctx by then, or creating the dependent
	/// object fails.
	/// </summary>
	public static void Init_services_cycleplan(IConfigurableApplicationContext ctx)
	{
		// DFService and MaintainDynamicValuesService are both bound to the object named
		// "MaintainDynamicValuesService", so the two properties receive the same registered
		// object.
		ctx.RegisterNamed<CyclePlanService>("CyclePlanService")
			.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
			.BindProperty(x => x.UserCyclePlanDao).ToRegistered("UserCyclePlanDao")
			.BindProperty(x => x.UserCyclePlanItemDao).ToRegistered("UserCyclePlanItemDao")
			.BindProperty(x => x.UserCyclePlanItemHistoryDao).ToRegistered("UserCyclePlanItemHistoryDao")
			.BindProperty(x => x.CyclePlanTemplateDao).ToRegistered("CyclePlanTemplateDao")
			.BindProperty(x => x.UserDao).ToRegistered("UserDao")
			.BindProperty(x => x.VisitFrequencyPlanDao).ToRegistered("VisitFrequencyPlanDao")
			.BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService")
			.BindProperty(x => x.OrgStructureService).ToRegistered("ManageOrgStructureService")
			.BindProperty(x => x.PersonSearchService).ToRegistered("PersonSearchService")
			.BindProperty(x => x.CyclePlanHelper).ToRegistered("CyclePlanHelper")
			.BindProperty(x => x.ProcessFactory).ToRegistered("CPProcessFactory")
			.BindProperty(x => x.ModelPersistence).ToRegistered("CPModelPersistence")
			.BindProperty(x => x.CacheService).ToRegistered("CacheService")
			.BindProperty(x => x.StateMachine).ToRegistered("DalnetixStateMachine")
			.BindProperty(x => x.MaintainDynamicValuesService).ToRegistered("MaintainDynamicValuesService")
			.BindProperty(x => x.ManageContactDetailService).ToRegistered("ManageContactDetailService")
			.BindProperty(x => x.Settings).ToRegistered("CpSettingsProvider")
			.BindProperty(x => x.CalendarService).ToRegistered("CalendarService")
			.BindProperty(x => x.ManageActivityService).ToRegistered("ManageActivityService")
			.BindProperty(x => x.CallRateDao).ToRegistered("CallRateDao")
			.BindProperty(x => x.AuditService).ToRegistered("AuditService");
		// Shares most DAOs and services with CyclePlanService, and adds dynamic-field, workplace,
		// institution and tools dependencies that CyclePlanService is not given here.
		ctx.RegisterNamed<CyclePlanHelper>("CyclePlanHelper")
			.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
			.BindProperty(x => x.UserCyclePlanDao).ToRegistered("UserCyclePlanDao")
			.BindProperty(x => x.UserCyclePlanItemDao).ToRegistered("UserCyclePlanItemDao")
			.BindProperty(x => x.UserCyclePlanItemHistoryDao).ToRegistered("UserCyclePlanItemHistoryDao")
			.BindProperty(x => x.CyclePlanTemplateDao).ToRegistered("CyclePlanTemplateDao")
			.BindProperty(x => x.UserDao).ToRegistered("UserDao")
			.BindProperty(x => x.DfItemDao).ToRegistered("DfItemDao")
			.BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
			.BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao")
			.BindProperty(x => x.DfValueDao).ToRegistered("DfValueDao")
			.BindProperty(x => x.VisitFrequencyPlanDao).ToRegistered("VisitFrequencyPlanDao")
			.BindProperty(x => x.ToolsService).ToRegistered("ToolsService")
			.BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService")
			.BindProperty(x => x.OrgStructureService).ToRegistered("ManageOrgStructureService")
			.BindProperty(x => x.PersonSearchService).ToRegistered("PersonSearchService")
			.BindProperty(x => x.AuditService).ToRegistered("AuditService");
		// Registered under the name "IManageCyclePlanService", not the class name, so lookups and
		// references must use that exact string.
		ctx.RegisterNamed<ManageCyclePlanService>("IManageCyclePlanService")
			.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
			.BindProperty(x => x.OrgStructureService).ToRegistered("ManageOrgStructureService")
			.BindProperty(x => x.CyclePlanService).ToRegistered("CyclePlanService")
			.BindProperty(x => x.UserCyclePlanDao).ToRegistered("UserCyclePlanDao");
		// SettingsKey is the literal "CYCLEPLAN_SETTINGS". The other three properties take the
		// module-setting DAO, the default DTO below and the shared "SettingsCache" object.
		ctx.RegisterNamed<CpSettingsProvider>("CpSettingsProvider")
			.BindProperty(x => x.SettingsKey).ToValue("CYCLEPLAN_SETTINGS")
			.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
			.BindProperty(x => x.DefaultSettings).ToRegistered("CpDefaultSettings")
			.BindProperty(x => x.Cache).ToRegistered("SettingsCache");
		// Defaults are an ordinary named object: four history periods, a FinalStates list with the
		// single entry "APPROVED", UseGeneralDefault on and UseHistoryForce off. Changing a value
		// here changes what the provider above receives as DefaultSettings.
		ctx.RegisterNamed<CpModuleSettingDto>("CpDefaultSettings")
			.BindProperty(x => x.PeriodHistoryCount).ToValue(4)
			.BindProperty(x => x.FinalStates).ToList(Def.Value("APPROVED"))
			.BindProperty(x => x.UseGeneralDefault).ToValue(true)
			.BindProperty(x => x.UseHistoryForce).ToValue(false);
		// The registered name "TGCPChangedMessageConsumer" differs from the class name
		// TGChangedMessageConsumer. Any reference to this consumer must use the registered name.
		ctx.RegisterNamed<TGChangedMessageConsumer>("TGCPChangedMessageConsumer")
			.BindProperty(x => x.CacheService).ToRegistered("CacheService")
			.BindProperty(x => x.CyclePlanService).ToRegistered("CyclePlanService")
			.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
			.BindProperty(x => x.UserScopeFactory).ToRegistered("UserScopeFactory");
	}
}
