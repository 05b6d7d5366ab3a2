/*
 * Registers enumeration tables in a Spring.NET context, each bound by name to a data adapter that
 * loads its rows and to one shared cache. The first step aliases "IEnumerationTableCache" to the
 * object named "CacheService", and every Cache binding written here refers to that alias rather
 * than to "CacheService" directly. Type tables go through RegisterDramerexTypeET with a group key
 * and an adapter configurator. The other tables bind an inline adapter to their own DAO or
 * service. Every collaborator is referenced only by name, so each name used here must be
 * registered in the same context before a table that needs it is created.
 */
using Dalnetix.Audit.Contract.ET;
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.CyclePlan.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Product.Service.ET;
using Dalnetix.Resources.ET;
using Dalnetix.Security.Service.ET;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.UpdateRequest.Service.Contract.ET;
using Spring.Context;
using Spring.FluentContext;
using SecurityET = Dalnetix.Security.Service.Contract.ET;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Registers the shared "IEnumerationTableCache" and the common lookup tables with their
        /// adapters; the module pieces (Init_enums_contract, _torder, ...) bind to both by name.
        /// Type tables read their group from "DramerexTypeDao" under the group key the types are
        /// stored with.
        /// </summary>
        public static void Init_enums(IConfigurableApplicationContext ctx)
        {
            // One cache for every table, like "SettingsCache": an alias of the MemoryCache
            // registered as "CacheService".
            ctx.RegisterNamedAlias<IEnumerationTableCache>("IEnumerationTableCache").ToRegistered<IEnumerationTableCache>("CacheService");

            // The cast throws InvalidCastException when the context passed in does not also
            // implement IFluentApplicationContext. RegisterDramerexTypeET is handed this fluent
            // view, while the registrations further down keep using ctx.
            var fluentCtx = (IFluentApplicationContext)ctx;

            // Each call passes the table type, the group key as a string, and a function that
            // configures the table's adapter definition. Passing DramerexTypeAdapter as a method
            // group applies exactly that method's bindings and nothing more.
            RegisterDramerexTypeET<PersonTypes>(fluentCtx, "PERSON", DramerexTypeAdapter);
            // Same pattern for institution types: only the type argument and the key change.
            // Adding a type table therefore takes one call with a new key.
            RegisterDramerexTypeET<InstitutionTypes>(fluentCtx, "INSTITUTION", DramerexTypeAdapter);
            // Tables over the same groups, each cached under the name its filter entry
            // (MOBILE_ET_FILTERS) carries.
            RegisterDramerexTypeET<PersonBaseTypes>(fluentCtx, "PERSON", DramerexTypeAdapter);
            // The lambda calls DramerexTypeAdapter first and then chains one more binding, which
            // works because that method returns the definition builder. Setting CacheName to
            // "PERSON_ORGSTRUCT" gives this table a name of its own, unlike PersonTypes and
            // PersonBaseTypes, which take the adapter's bindings unchanged.
            RegisterDramerexTypeET<OrgStructPersonTypes>(fluentCtx, "PERSON", a => DramerexTypeAdapter(a).BindProperty(x => x.CacheName).ToValue("PERSON_ORGSTRUCT"));
            // Another table on the "PERSON" group. Its CacheName "PERSON_CLM" has to differ from
            // the other overrides on this group, or two tables would be given the same name.
            RegisterDramerexTypeET<CLMPersonTypes>(fluentCtx, "PERSON", a => DramerexTypeAdapter(a).BindProperty(x => x.CacheName).ToValue("PERSON_CLM"));
            // Same wrapping with "PERSON_UPR". Apart from CacheName, the group key and adapter
            // match the other PERSON tables, so the generic argument alone decides which table
            // type the definition creates.
            RegisterDramerexTypeET<UprPersonTypes>(fluentCtx, "PERSON", a => DramerexTypeAdapter(a).BindProperty(x => x.CacheName).ToValue("PERSON_UPR"));
            // The institution-side counterpart: UprInstitutionTypes shares the "INSTITUTION" group
            // with InstitutionTypes and differs from it only by the CacheName "INSTITUTION_UPR".
            RegisterDramerexTypeET<UprInstitutionTypes>(fluentCtx, "INSTITUTION", a => DramerexTypeAdapter(a).BindProperty(x => x.CacheName).ToValue("INSTITUTION_UPR"));
            // From here on, each table has a group key of its own and uses DramerexTypeAdapter
            // unchanged. Each key is passed exactly as written, with no normalisation in this
            // code.
            RegisterDramerexTypeET<NoteTypes>(fluentCtx, "NOTE", DramerexTypeAdapter);
            // The title tables use two separate groups, one for titles placed before a name and
            // one for those after it.
            RegisterDramerexTypeET<TitleBeforeTypes>(fluentCtx, "TITLE_BEFORE_NAME", DramerexTypeAdapter);
            RegisterDramerexTypeET<TitleAfterTypes>(fluentCtx, "TITLE_AFTER_NAME", DramerexTypeAdapter);
            RegisterDramerexTypeET<CatchmentPharmacyTypes>(fluentCtx, "CATCHMENT_TYPE", DramerexTypeAdapter);
            RegisterDramerexTypeET<ContractCommissionTypes>(fluentCtx, "COMMISSION_TYPE", DramerexTypeAdapter);
            RegisterDramerexTypeET<QnrTypes>(fluentCtx, "QUESTIONAIRE_TYPES", DramerexTypeAdapter);
            RegisterDramerexTypeET<SalesDiscountTypes>(fluentCtx, "SALES_DISCOUNT", DramerexTypeAdapter);
            RegisterDramerexTypeET<SalesPlanTypes>(fluentCtx, "SALESPLAN", DramerexTypeAdapter);
            RegisterDramerexTypeET<UpGroupTypes>(fluentCtx, "UP_GROUP_TYPE", DramerexTypeAdapter);
            RegisterDramerexTypeET<UpdateRequestTypes>(fluentCtx, "UPDATEREQUEST", DramerexTypeAdapter);
            // Cycle-plan states also come from a type group, so they follow the same registration
            // and caching path as the lookup types around them.
            RegisterDramerexTypeET<CyclePlanStates>(fluentCtx, "STATEMACHINE_CYCLEPLAN", DramerexTypeAdapter);
            // Product, brand, product-price, product-group and dosage-form types each take their
            // own group key. None of them is overridden, so all share the default adapter
            // bindings.
            RegisterDramerexTypeET<ProductTypes>(fluentCtx, "PRODUCT", DramerexTypeAdapter);
            RegisterDramerexTypeET<BrandTypes>(fluentCtx, "BRAND", DramerexTypeAdapter);
            RegisterDramerexTypeET<ProductPriceTypes>(fluentCtx, "PRODUCTPRICE", DramerexTypeAdapter);
            RegisterDramerexTypeET<ProductGroupTypes>(fluentCtx, "PROD_GROUP_TYPE", DramerexTypeAdapter);
            RegisterDramerexTypeET<DosageForms>(fluentCtx, "DOSAGE_FORM", DramerexTypeAdapter);
            RegisterDramerexTypeET<ConainerTypes>(fluentCtx, "CONTAINER_TYPES", DramerexTypeAdapter);
            // The last five type tables cover the action, application, application-instance,
            // audit-status and section groups, again with the plain adapter.
            RegisterDramerexTypeET<ActionTypes>(fluentCtx, "ACTION_TYPE", DramerexTypeAdapter);
            RegisterDramerexTypeET<ApplicationTypes>(fluentCtx, "APPLICATION_TYPE", DramerexTypeAdapter);
            RegisterDramerexTypeET<ApplicationInstanceTypes>(fluentCtx, "APPLICATION_INSTANCE", DramerexTypeAdapter);
            RegisterDramerexTypeET<AuditStatusTypes>(fluentCtx, "AUDIT_STATUS", DramerexTypeAdapter);
            RegisterDramerexTypeET<SectionTypes>(fluentCtx, "SECTION_TYPE", DramerexTypeAdapter);

            // Address type names are localized through the resource manager.
            ctx.RegisterNamed<AddressTypes>("AddressTypes")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<DramerexTypeEnumDataAdapter>(a => DramerexTypeAdapter(a)
                    .BindProperty(x => x.GroupKey).ToValue("ADDRESS"))
                .BindProperty(x => x.ResourceManager).ToRegistered("ResourceManager")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // The adapters Init_enums_torder's tables name.
            ctx.RegisterNamed<DramerexTypeEnumDataAdapter>("DistributorTypesAdapter")
                .BindProperty(x => x.GroupKey).ToValue("DISTRIBUTOR_TYPE")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");
            // Built like DistributorTypesAdapter but on the "TO_MOTIVATIONS" group. These adapters
            // are top-level named objects rather than inline definitions, so other registrations
            // can reference them by name. Each binds GroupKey, Cache and DramerexTypeDao directly
            // instead of going through DramerexTypeAdapter.
            ctx.RegisterNamed<DramerexTypeEnumDataAdapter>("MotivationsDataAdapter")
                .BindProperty(x => x.GroupKey).ToValue("TO_MOTIVATIONS")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");
            // The payment-type adapter completes the set of three. Renaming any of them breaks
            // every definition that refers to the old name.
            ctx.RegisterNamed<DramerexTypeEnumDataAdapter>("OrderPaymentTypesDataAdapter")
                .BindProperty(x => x.GroupKey).ToValue("TO_PAYMENT_TYPES")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

            // Tables read through their own DAO.
            ctx.RegisterNamed<CurrencyTypes>("CurrencyTypes")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<CurrencyEnumDataAdapter>(a => a
                    .BindProperty(x => x.CurrencyDao).ToRegistered("CurrencyDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // In this block each inline adapter gets only its DAO, and the cache is bound on the
            // table itself. ExchangeRates pairs ExchangeRateDataAdapter with "ExchangeRateDao".
            ctx.RegisterNamed<ExchangeRates>("ExchangeRates")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<ExchangeRateDataAdapter>(a => a
                    .BindProperty(x => x.ExchangeRateDao).ToRegistered("ExchangeRateDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // The string is the registered object name; the property name only says where the
            // object is injected.
            ctx.RegisterNamed<CcGroupTypes>("CcGroupTypes")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<CcGroupEnumDataAdapter>(a => a
                    .BindProperty(x => x.CcGroupDao).ToRegistered("CcGroupDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // The object name "DfGroupLinkDao" is written with different casing from the property
            // DFGroupLinkDao. The lookup uses the string, so the string must match the
            // registration, not the property.
            ctx.RegisterNamed<DFGroupTypes>("DFGroupTypes")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<DFGroupTypesEnumDataAdapter>(a => a
                    .BindProperty(x => x.DFGroupLinkDao).ToRegistered("DfGroupLinkDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // DFGroups and DFSpecialGroups both draw on the one "DfGroupDao" object, each through
            // its own adapter type.
            ctx.RegisterNamed<DFGroups>("DFGroups")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<DFGroupsDataAdapter>(a => a
                    .BindProperty(x => x.DFGroupDao).ToRegistered("DfGroupDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // The second user of "DfGroupDao". This definition and the one above differ only in
            // table type and adapter type.
            ctx.RegisterNamed<DFSpecialGroups>("DFSpecialGroups")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<DFSpecialGroupsEnumDataAdapter>(a => a
                    .BindProperty(x => x.DFGroupDao).ToRegistered("DfGroupDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // DFRights and UpRights each read through a dedicated rights DAO.
            ctx.RegisterNamed<DFRights>("DFRights")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<DFRightsEnumDataAdapter>(a => a
                    .BindProperty(x => x.DfRightDao).ToRegistered("DfRightDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ctx.RegisterNamed<UpRights>("UpRights")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<UpRightsEnumDataAdapter>(a => a
                    .BindProperty(x => x.UpRightDao).ToRegistered("UpRightDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // GeoUnitTypes, GeoUnits and GeoUnitsTree are each bound to a separate DAO object.
            ctx.RegisterNamed<GeoUnitTypes>("GeoUnitTypes")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<GeoUnitTypesEnumDataAdapter>(a => a
                    .BindProperty(x => x.GeoUnitTypeDao).ToRegistered("GeoUnitTypeDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ctx.RegisterNamed<GeoUnits>("GeoUnits")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<GeoUnitsEnumDataAdapter>(a => a
                    .BindProperty(x => x.GeoUnitDao).ToRegistered("GeoUnitDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ctx.RegisterNamed<GeoUnitsTree>("GeoUnitsTree")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<GeoUnitsTreeEnumDataAdapter>(a => a
                    .BindProperty(x => x.GeoUnitTreeDao).ToRegistered("GeoUnitTreeDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // Periods and Cycles share the adapter type PeriodsEnumDataAdapter and the "PeriodDao"
            // object. Periods leaves PeriodTypeKey unbound, so it keeps whatever default the
            // adapter has.
            ctx.RegisterNamed<Periods>("Periods")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<PeriodsEnumDataAdapter>(a => a
                    .BindProperty(x => x.PeriodDao).ToRegistered("PeriodDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // Cycles uses the same adapter with PeriodTypeKey set to "CYCLE". Apart from the table
            // type, that value is the only difference between the two definitions.
            ctx.RegisterNamed<Cycles>("Cycles")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<PeriodsEnumDataAdapter>(a => a
                    .BindProperty(x => x.PeriodDao).ToRegistered("PeriodDao")
                    .BindProperty(x => x.PeriodTypeKey).ToValue("CYCLE"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // Unlike the type tables above, this adapter is BaseDramerexTypeEnumDataAdapter,
            // configured inline with GroupKey "PASSWORDEXPIRY", the DAO and the cache, so no
            // binding from DramerexTypeAdapter applies. The cache is bound twice, on the adapter
            // and on the table, both to the same alias.
            ctx.RegisterNamed<SecurityET.PasswordExpirationTypes>("PasswordExpirationTypes")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<BaseDramerexTypeEnumDataAdapter>(a => a
                    .BindProperty(x => x.GroupKey).ToValue("PASSWORDEXPIRY")
                    .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // Position types, specializations and the system-info table each read through their
            // own DAO, with no cache on the adapter.
            ctx.RegisterNamed<PositionTypes>("PositionTypes")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<PositionEnumDataAdapter>(a => a
                    .BindProperty(x => x.PositionDao).ToRegistered("PositionDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ctx.RegisterNamed<Specializations>("Specializations")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<SpecializationsEnumDataAdapter>(a => a
                    .BindProperty(x => x.SpecializationDao).ToRegistered("SpecializationDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ctx.RegisterNamed<SysInfoTable>("SysInfoTable")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<SysInfoTableEnumDataAdapter>(a => a
                    .BindProperty(x => x.SysInfoDao).ToRegistered("SysInfoDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // Both search-profile tables read through "MaintainDynamicValuesService" instead of a
            // DAO, so they depend on that service being registered.
            ctx.RegisterNamed<PersonSearchProfiles>("PersonSearchProfiles")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<PersonSearchProfileDataAdapter>(a => a
                    .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ctx.RegisterNamed<InstitutionSearchProfiles>("InstitutionSearchProfiles")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<InstitutionSearchProfileDataAdapter>(a => a
                    .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // The SecurityET alias takes the type from the security contract namespace. This keeps
            // it apart from any same-named type in the other imported security namespace.
            ctx.RegisterNamed<SecurityET.Roles>("Roles")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<RolesDataAdapter>(a => a
                    .BindProperty(x => x.RoleDefinitionDao).ToRegistered("RoleDefinitionDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // Translations reads through "TranslationDao". It is the last table whose adapter has
            // no Cache binding.
            ctx.RegisterNamed<Translations>("Translations")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<TranslationsDataAdapter>(a => a
                    .BindProperty(x => x.TranslationDao).ToRegistered("TranslationDao"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // Dictionaries filled per key on first use; their adapters keep what they read in the
            // shared cache.
            ctx.RegisterNamed<ContactDeniedActions>("ContactDeniedActions")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<ContactDeniedActionsDataAdapter>(a => a
                    .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService")
                    .BindProperty(x => x.Object001Dao).ToRegistered("Object001Dao")
                    .BindProperty(x => x.OOUSettingsProvider).ToRegistered("OOUSettingsProvider")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // From here on, each adapter is given the shared cache as well as the table, both
            // pointing at the same alias. This table reads through "InstitutionChainDao".
            ctx.RegisterNamed<InstitutionChainProviders>("InstitutionChainProviders")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<InstitutionChainProvidersDataAdapter>(a => a
                    .BindProperty(x => x.InstitutionChainDao).ToRegistered("InstitutionChainDao")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // OrgUnitPeriods, PersonOrgUnits, UserCostCenters and UserGeoUnits each pair a DAO
            // with "SecurityService". None of these four can be created unless that service is
            // registered.
            ctx.RegisterNamed<OrgUnitPeriods>("OrgUnitPeriods")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<OrgUnitPeriodsEnumDataAdapter>(a => a
                    .BindProperty(x => x.PeriodDao).ToRegistered("PeriodDao")
                    .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // Same "SecurityService" and cache wiring as OrgUnitPeriods, but reading through
            // "PersonDao".
            ctx.RegisterNamed<PersonOrgUnits>("PersonOrgUnits")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<PersonOrgUnitsEnumDataAdapter>(a => a
                    .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
                    .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ctx.RegisterNamed<UserCostCenters>("UserCostCenters")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<UserCostCentersEnumDataAdapter>(a => a
                    .BindProperty(x => x.UserCostCenterRelationDao).ToRegistered("UserCostCenterRelationDao")
                    .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // UserGeoUnits reads through "BeGeoUnitDao", a different object from the "GeoUnitDao"
            // used by GeoUnits.
            ctx.RegisterNamed<UserGeoUnits>("UserGeoUnits")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<UserGeoUnitsEnumDataAdapter>(a => a
                    .BindProperty(x => x.BeGeoUnitDao).ToRegistered("BeGeoUnitDao")
                    .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // UserSettings, UserTags, UserTargetGroup and ProductPrices each take one DAO plus the
            // cache on their adapter.
            ctx.RegisterNamed<UserSettings>("UserSettings")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<UserSettingsDataAdapter>(a => a
                    .BindProperty(x => x.SettingDao).ToRegistered("SettingDao")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ctx.RegisterNamed<UserTags>("UserTags")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<UserTagDataAdapter>(a => a
                    .BindProperty(x => x.UserTagDao).ToRegistered("UserTagDao")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // UserTargetGroup reads through "DfValueDao" with an adapter named
            // UserTargetDataAdapter.
            ctx.RegisterNamed<UserTargetGroup>("UserTargetGroup")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<UserTargetDataAdapter>(a => a
                    .BindProperty(x => x.DfValueDao).ToRegistered("DfValueDao")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            ctx.RegisterNamed<ProductPrices>("ProductPrices")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<ProductPricesDataAdapter>(a => a
                    .BindProperty(x => x.ProductPriceDao).ToRegistered("ProductPriceDao")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // UserRoles reads through "UserDao", which UserGroups also uses below.
            ctx.RegisterNamed<SecurityET.UserRoles>("UserRoles")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<UserRolesDataAdapter>(a => a
                    .BindProperty(x => x.UserDao).ToRegistered("UserDao")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // GroupUsers has no DAO of its own; its adapter gets only "SecurityService" and the
            // cache.
            ctx.RegisterNamed<SecurityET.GroupUsers>("GroupUsers")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<GroupUsersDataAdapter>(a => a
                    .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // The adapter takes "UserGroupDao", "UserDao", "ManageOrgStructureService",
            // "OrgUnitUserTypeGroupDao" and the cache. That is five bindings, more than any other
            // adapter registered here, and each of those names must be registered before this
            // table can be created.
            ctx.RegisterNamed<SecurityET.UserGroups>("UserGroups")
                .BindProperty(x => x.DataAdapter).ToInlineDefinition<UserGroupsDataAdapter>(a => a
                    .BindProperty(x => x.UserGroupDao).ToRegistered("UserGroupDao")
                    .BindProperty(x => x.UserDao).ToRegistered("UserDao")
                    .BindProperty(x => x.OrgStructureService).ToRegistered("ManageOrgStructureService")
                    .BindProperty(x => x.OrgUnitUserTypeGroupDao).ToRegistered("OrgUnitUserTypeGroupDao")
                    .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache"))
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
        }
    }
}
