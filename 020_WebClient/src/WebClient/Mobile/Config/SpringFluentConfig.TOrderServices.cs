/*
 * Registers, by name, the transfer order part of a Spring.NET application context through the
 * fluent API: services, settings providers, validation and calculation settings, file storage and
 * an export helper. Most settings follow one chain: a StringSettingsProvider holds a settings key,
 * the shared ModuleSettingDao and SettingsCache and, for some, a default Spring XML document. A
 * ModuleSettingsResourceAdapter wraps that provider, and the Resolver named TODependencyResolver
 * lists the adapters as its Providers. CalculationManager, MaintainDistributorService and
 * TOValidationService receive that resolver as a property. The method only adds definitions, and
 * the context builds the objects from them later, so a name may be used before the line that
 * registers it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Spring.Context;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using Dalnetix.Core;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Settings;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.TransferOrder.Common.WebClient;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Validation.Service;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Each RegisterNamed call adds one definition under the given name and returns a builder.
        /// BindProperty chains set properties through setters: ToValue fixes a literal, and
        /// ToRegistered points at another definition by name. No object is created here. A name
        /// that no definition in the context carries surfaces only when an object that needs it is
        /// built.
        /// </summary>
        public static void Init_services_torder(IConfigurableApplicationContext ctx )
        {
            // TODependencyResolver is registered further down in this method. This works because
            // the reference is kept as a name and is looked up only when CalculationManager is
            // instantiated. Through the resolver it reaches the adapters listed there, including
            // the calculation settings.
            ContextRegistrations.RegisterNamed<CalculationManager>(ctx, "CalculationManager")
                .BindProperty(x => x.Resolver).ToRegistered("TODependencyResolver");

            // The settings provider for the mobile transfer order module reads under the key
            // MOBILE_TO_SETTINGS. ModuleSettingDao and SettingsCache are the same named objects
            // that the other providers below share, which are singletons under Spring's default
            // scope, so the key is what keeps their entries apart. DefaultSettings points at the
            // TODefaultSettings object defined next.
            ContextRegistrations.RegisterNamed<TransferOrderSettingsProvider>(ctx, "TOSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_TO_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToRegistered<TOModuleSettingDto>("TODefaultSettings")
                .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");

            // Flag values for the TOModuleSettingDto bound into TOSettingsProvider as
            // DefaultSettings. Set to true are Distributor, Email, AllowAmount, ShowRatios,
            // ShowBruttoValue, ShowNetValue, ShowDiscountValue, ShowItemBruttoPrice,
            // ShowItemAmount and ShowItemBrand. Every other flag listed is false. Any property of
            // the DTO not bound here keeps whatever value the DTO itself gives it.
            ContextRegistrations.RegisterNamed<TOModuleSettingDto>(ctx, "TODefaultSettings")
                .BindProperty(x => x.Distributor).ToValue(true)
                .BindProperty(x => x.SecondDistributor).ToValue(false)
                .BindProperty(x => x.Email).ToValue(true)
                .BindProperty(x => x.DistribNumber).ToValue(false)
                .BindProperty(x => x.Pharmacist).ToValue(false)
                .BindProperty(x => x.AllowPriceEdit).ToValue(false)
                .BindProperty(x => x.AllowAmount).ToValue(true)
                .BindProperty(x => x.AllowProductEan).ToValue(false)
                .BindProperty(x => x.AllowCashDiscount).ToValue(false)
				.BindProperty(x => x.ShowSummaryCashDiscount).ToValue(false)
				.BindProperty(x => x.ShowItemCashDiscount).ToValue(false)
				.BindProperty(x => x.TodayAsDefault).ToValue(false)
				.BindProperty(x => x.AllowFreePcsSlider).ToValue(false)
                .BindProperty(x => x.ShowRatios).ToValue(true)
                .BindProperty(x => x.ShowBruttoValue).ToValue(true)
                .BindProperty(x => x.ShowNetValue).ToValue(true)
                .BindProperty(x => x.ShowDiscountValue).ToValue(true)
				.BindProperty(x => x.ShowItemBruttoPrice).ToValue(true)
				.BindProperty(x => x.ShowItemNetPrice).ToValue(false)
				.BindProperty(x => x.ShowItemDiscountPrice).ToValue(false)
				.BindProperty(x => x.ShowItemDiscountValue).ToValue(false)
				.BindProperty(x => x.ShowItemTotalAmount).ToValue(false)
				.BindProperty(x => x.ShowItemFreeAmount).ToValue(false)
				.BindProperty(x => x.ShowItemAmount).ToValue(true)
				.BindProperty(x => x.ShowIco).ToValue(false)			
				.BindProperty(x => x.ShowItemSpecialOffer).ToValue(false)
				.BindProperty(x => x.ShowItemBrand).ToValue(true)
				.BindProperty(x => x.EditBestRatios).ToValue(false);


            // The provider for import settings uses the key TO_IMPORT_SETTINGS. Unlike
            // TOSettingsProvider, it has no DefaultSettings bound, so it gets only the key, the
            // DAO and the cache.
            ContextRegistrations.RegisterNamed<TransferOrderImportSettingsProvider>(ctx, "TOImportSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("TO_IMPORT_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");

            // ProcessFactory is given the instance and template DAOs and the CreateOrderDtoHelper
            // registered just below. As a named singleton, that helper is the same instance any
            // other definition referencing CreateOrderDtoHelper would receive.
            ContextRegistrations.RegisterNamed<ProcessFactory>(ctx, "ProcessFactory")
            .BindProperty(x => x.ToInstanceDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IToInstanceDao>("ToInstanceDao")
            .BindProperty(x => x.ToTemplateDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IToTemplateDao>("ToTemplateDao")
            .BindProperty(x => x.CreateOrderDtoHelper).ToRegistered<Dalnetix.TOrder.Service.Dto.Helper.CreateOrderDtoHelper>("CreateOrderDtoHelper");


            // The helper that ProcessFactory uses, wired with the product search, order
            // management, org structure and security services, all by name.
            ContextRegistrations.RegisterNamed<Dalnetix.TOrder.Service.Dto.Helper.CreateOrderDtoHelper>(ctx, "CreateOrderDtoHelper")
                .BindProperty(x => x.ProductSearchService).ToRegistered<Dalnetix.Product.Service.Contract.IProductSearchService>("ProductSearchService")
                .BindProperty(x => x.ManageOrderService).ToRegistered<Dalnetix.TOrder.Service.Contract.IManageOrderService>("ManageOrderService")
                .BindProperty(x => x.ManageOrgStructureService).ToRegistered<Dalnetix.OrgStructure.Service.Contract.IManageOrgStructureService>("ManageOrgStructureService")
                .BindProperty(x => x.SecurityService).ToRegistered<Dalnetix.Security.Service.Contract.ISecurityService>("SecurityService");


            // The distributor service takes six DAOs, TODependencyResolver and three services. Its
            // registered name MaintainDistributorService is also the id that the distributor
            // filter XML further down refers to, and the one the ZalrolinEsHelper constructor
            // argument uses. Renaming it means changing both.
            ContextRegistrations.RegisterNamed<MaintainDistributorService>(ctx, "MaintainDistributorService")
            .BindProperty(x => x.DistributorDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IDistributorDao>("DistributorDao")
            .BindProperty(x => x.DistributorInstitutionCodeDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IDistributorInstitutionCodeDao>("DistributorInstitutionCodeDao")
            .BindProperty(x => x.ToInstanceDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IToInstanceDao>("ToInstanceDao")
            .BindProperty(x => x.StockInfoDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IStockInfoDao>("StockInfoDao")
            .BindProperty(x => x.DistributorInstitutionCodeChainDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IDistributorInstitutionCodeChainDao>("DistributorInstitutionCodeChainDao")
            .BindProperty(x => x.Resolver).ToRegistered<IResolver>("TODependencyResolver")
            .BindProperty(x => x.StockInfoMinimumDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IStockInfoMinimumDao>("StockInfoMinimumDao")
            .BindProperty(x => x.InstitutionService).ToRegistered<Dalnetix.Common.Service.Contract.IInstitutionSearchService>("InstitutionSearchService")
            .BindProperty(x => x.SecurityService).ToRegistered<Dalnetix.Security.Service.Contract.ISecurityService>("SecurityService")
            .BindProperty(x => x.ManageOrderService).ToRegistered<Dalnetix.TOrder.Service.Contract.IManageOrderService>("ManageOrderService");


            // The validation service gets its rules only through TODependencyResolver. The first
            // two adapters in that resolver's list carry the XML with the validator groups TOOrder
            // and TOrderSummary.
            ContextRegistrations.RegisterNamed<ValidationService>(ctx, "TOValidationService")
            .BindProperty(x => x.Resolver).ToRegistered<IResolver>("TODependencyResolver");

			// This provider has no settings key of its own. It combines the shared
			// FormSettingsProvider with the security service and the instance DAO.
			ContextRegistrations.RegisterNamed<TransferOrderFormSettingsProvider>(ctx, "TransferOrderFormSettingsProvider")
			.BindProperty(x => x.FormSettingsProvider).ToRegistered<FormSettingsProvider>("FormSettingsProvider")
			.BindProperty(x => x.SecurityService).ToRegistered<Dalnetix.Security.Service.Contract.ISecurityService>("SecurityService")
			.BindProperty(x => x.ToInstanceDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IToInstanceDao>("ToInstanceDao");
			
			
			// Print template exporter settings are read under the key PRINTTEMPLATE_EXPORTER
			// through the shared DAO and cache, with no default bound.
			ContextRegistrations.RegisterNamed<PrintTemplateExporterSettingsProvider>(ctx, "PrintTemplateExporterSettingsProvider")
            .BindProperty(x => x.SettingsKey).ToValue("PRINTTEMPLATE_EXPORTER")
            .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
            .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");

            // Incident type settings are read under the key INCIDENT_TYPE_LIST, following the same
            // pattern with no default.
            ContextRegistrations.RegisterNamed<IncidentsSettingsProvider>(ctx, "IncidentsSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("INCIDENT_TYPE_LIST")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");

            // The shared order handler is injected by name into ZalrolinEsHelper further down.
            ContextRegistrations.RegisterNamed<Dalnetix.TOrder.Export.Contract.GenericOrderHandler>(ctx, "OrderHandler")
                .BindConstructorArg<Dalnetix.TOrder.Service.Contract.IManageOrderService>().ToRegistered("ManageOrderService");

            #region Settings

            // The default validation document for full orders. It declares the validator objects
            // and the group TOOrder, which wraps five of them in Welvolor.Spring.ValidatorAdapter:
            // past-date, item amount with CheckFreePieces set to true, item selection, template
            // validity and sales discount validity. Each ref must match an object id inside this
            // same XML. Three validators share the message id error_TemplateNotValid, so that
            // message alone does not tell which of the amount, selection or template checks
            // failed. The key is TRANSFERORDERS_VALIDATION.
            ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "TOValidationSettings")
                    .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
                  <object id=""OrderNotInThePastValidator"" type=""Dalnetix.TransferOrder.Common.Validators.OrderNotInThePastValidator, Dalnetix.TransferOrder.Common"" />
                  <object id=""OrderItemAmountValidator"" type=""Dalnetix.TransferOrder.Common.Validators.OrderItemAmountValidator, Dalnetix.TransferOrder.Common"">
                    <property name=""CheckFreePieces"" value=""true"" />
                  </object>
                  <object id=""MaxDiscountValidator"" type=""Dalnetix.TransferOrder.Common.Validators.MaxDiscountValidator, Dalnetix.TransferOrder.Common"" />
                  <object id=""OrderItemSelectionValidator"" type=""Dalnetix.TransferOrder.Common.Validators.OrderItemSelectionValidator, Dalnetix.TransferOrder.Common"" />
                  <object id=""TemplateValidityValidator"" type=""Dalnetix.TransferOrder.Common.Validators.TemplateValidityValidator, Dalnetix.TransferOrder.Common"" />
                  <object id=""SalesDiscountValidityValidator"" type=""Dalnetix.TransferOrder.Common.Validators.SalesDiscountValidityValidator, Dalnetix.TransferOrder.Common"" />
                  <v:group id=""TOOrder"">
                    <v:validator type=""Welvolor.Spring.ValidatorAdapter, Welvolor.Spring"" test="""">
                      <v:message id=""error_OrderInThePast"" providers=""error"" />
                      <v:property name=""Validator"" ref=""OrderNotInThePastValidator"" />
                    </v:validator>
                    <v:validator type=""Welvolor.Spring.ValidatorAdapter, Welvolor.Spring""  test="""">
                      <v:message id=""error_TemplateNotValid"" providers=""error""/>
                      <v:property name=""Validator"" ref=""OrderItemAmountValidator""></v:property>
                    </v:validator>
                    <v:validator type=""Welvolor.Spring.ValidatorAdapter, Welvolor.Spring""  test="""">
                      <v:message id=""error_TemplateNotValid"" providers=""error""/>
                      <v:property name=""Validator"" ref=""OrderItemSelectionValidator""></v:property>
                    </v:validator>
                     <v:validator type=""Welvolor.Spring.ValidatorAdapter, Welvolor.Spring""  test="""">
                      <v:message id=""error_TemplateNotValid"" providers=""error""/>
                      <v:property name=""Validator"" ref=""TemplateValidityValidator""></v:property>
                    </v:validator>
                     <v:validator type=""Welvolor.Spring.ValidatorAdapter, Welvolor.Spring""  test="""">
                      <v:message id=""error_SalesDiscountNotValid"" providers=""error""/>
                      <v:property name=""Validator"" ref=""SalesDiscountValidityValidator""></v:property>
                    </v:validator>
                  </v:group>
                </objects>")
                    .BindProperty(x => x.SettingsKey).ToValue("TRANSFERORDERS_VALIDATION")
                    .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                    .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");

                    // Exposes the TOValidationSettings provider to the resolver as an
                    // IConfigurationAdapter. The reference is typed as
                    // BaseSettingsProvider<string>, so the registered object must be assignable to
                    // that type.
                    ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(ctx, "TOValidationSettingsResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("TOValidationSettings");
            

            // The summary validation document defines the group TOrderSummary with three checks:
            // item selection, template validity and sales discount validity. The past-date and
            // item amount checks of TOOrder are left out. Message ids match those used in TOOrder.
            // It is read under the key TRANSFERORDERS_VALIDATION_SUMMARY.
            ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "TOSummaryValidationSettings")
                    .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
                        <object id=""MaxDiscountValidator"" type=""Dalnetix.TransferOrder.Common.Validators.MaxDiscountValidator ,Dalnetix.TransferOrder.Common"" />
                        <object id=""OrderItemSelectionValidator"" type=""Dalnetix.TransferOrder.Common.Validators.OrderItemSelectionValidator ,Dalnetix.TransferOrder.Common"" />
                        <object id=""TemplateValidityValidator"" type=""Dalnetix.TransferOrder.Common.Validators.TemplateValidityValidator ,Dalnetix.TransferOrder.Common"" />
                        <object id=""SalesDiscountValidityValidator"" type=""Dalnetix.TransferOrder.Common.Validators.SalesDiscountValidityValidator, Dalnetix.TransferOrder.Common"" />
                        <v:group id=""TOrderSummary"" >
                            <v:validator type=""Welvolor.Spring.ValidatorAdapter, Welvolor.Spring""  test="""">
                                <v:message id=""error_TemplateNotValid"" providers=""error""/>
                                <v:property name=""Validator"" ref=""OrderItemSelectionValidator""></v:property>
                            </v:validator>
                            <v:validator type=""Welvolor.Spring.ValidatorAdapter, Welvolor.Spring""  test="""">
                                <v:message id=""error_TemplateNotValid"" providers=""error""/>
                                <v:property name=""Validator"" ref=""TemplateValidityValidator""></v:property>
                            </v:validator>
                            <v:validator type=""Welvolor.Spring.ValidatorAdapter, Welvolor.Spring""  test="""">
                                <v:message id=""error_SalesDiscountNotValid"" providers=""error""/>
                                <v:property name=""Validator"" ref=""SalesDiscountValidityValidator""></v:property>
                            </v:validator>
                        </v:group>
                    </objects>")
                    .BindProperty(x => x.SettingsKey).ToValue("TRANSFERORDERS_VALIDATION_SUMMARY")
                    .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                    .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");

            // Exposes the summary validation provider to the resolver, as the second entry of its
            // Providers list.
            ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(ctx, "TOSummaryValidationSettingsResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("TOSummaryValidationSettings");

            // The resolver's Name is set to the same string as its registration name. Its
            // Providers list holds six adapters in the order shown, each given by name. All six
            // must exist as definitions when the resolver is built, or creating it and every
            // object that references it fails. Two of them, StockInfoSettingsResourceAdapter and
            // the distributor filter adapter, come from outside the validation and calculation
            // region.
            ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.Resolver>(ctx, "TODependencyResolver")
                .BindProperty(x => x.Name).ToValue("TODependencyResolver")
                .BindProperty(x => x.Providers).ToList<IConfigurationAdapter>(
                        Def.Reference<IConfigurationAdapter>("TOValidationSettingsResourceAdapter"),
                        Def.Reference<IConfigurationAdapter>("TOSummaryValidationSettingsResourceAdapter"),
                        Def.Reference<IConfigurationAdapter>("TOCalculationSettingsResourceAdapter"),
                        Def.Reference<IConfigurationAdapter>("TOCalculationSettingsMobileSpecificResourceAdapter"),
                        Def.Reference<IConfigurationAdapter>("StockInfoSettingsResourceAdapter"),
                        Def.Reference<IConfigurationAdapter>("TODistributorFilterResourceAdapter"));

            // Wraps the distributor filter setting for the resolver. It is the last entry in the
            // resolver's Providers list.
            ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(ctx, "TODistributorFilterResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("TODistributorFilterSetting");


            // The default document defines one object with id DistributorFilterProvider of type
            // DummyDistributorFilterProvider. Its CacheService and DistributorService properties
            // are refs by id to CacheService and MaintainDistributorService. It is read under the
            // key TO_DISTRIBUTOR_FILTER.
            ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "TODistributorFilterSetting")
                    .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"">
                        <object id=""DistributorFilterProvider"" type=""Dalnetix.TOrder.Service.DistributorFilters.DummyDistributorFilterProvider, Dalnetix.TOrder.Service"">
                            <property name=""CacheService"" ref=""CacheService"" />
                            <property name=""DistributorService"" ref=""MaintainDistributorService"" />
                        </object>
                    </objects>")
                    .BindProperty(x => x.SettingsKey).ToValue("TO_DISTRIBUTOR_FILTER")
                    .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                    .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");


            // Default calculation rules written as Spring expressions. TOCalculator is a
            // BaseCalculator whose Calculations list holds defaultCalculation, the summary rule
            // with IsSummary true, and defaultRowCalculation, the row rule with IsRow true. The
            // alias SummaryTOCalculation gives the same object a second name. Row rules:
            // BruttoPrice = UnitPrice * Amount, TotalPieces = Amount + FreePieces, and Price =
            // UnitPrice * (1 - Discount/100) * Amount, where Price is a line total and Discount a
            // percentage. Summary rules use Items.!{...}.sum(), a projection over Items followed
            // by a sum. Example with decimal arithmetic: item A has UnitPrice 10, Amount 3,
            // Discount 20 and FreePieces 1, giving BruttoPrice 30, Price 24 and TotalPieces 4.
            // Item B has UnitPrice 5, Amount 2 and Discount 0, giving BruttoPrice 10 and Price 10.
            // The order then gets TotalPrice 40, the sum of BruttoPrice, and TotalDiscount
            // (30-24)+(10-10) = 6. The key is TRANSFERORDERS_CALCULATION.
            ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "TOCalculationSettings")
                    .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"" >
                        <object id=""TOCalculator"" type=""Dalnetix.TransferOrder.Common.BaseCalculator, Dalnetix.TransferOrder.Common"">
                            <property name =""Calculations"" >
                                <list element-type=""Dalnetix.TransferOrder.Common.ICalculation, Dalnetix.TransferOrder.Common"">
                                    <ref object=""defaultCalculation"" />
                                    <ref object=""defaultRowCalculation"" />
                                </list>
                            </property>
                        </object>

                        <alias name=""TOCalculator"" alias=""SummaryTOCalculation"" />

                        <object id=""defaultCalculation"" type=""Dalnetix.TransferOrder.Common.SpringCalculation, Dalnetix.TransferOrder.Common"">
                            <property name=""IsRow"" value=""false"" />
                            <property name=""IsSummary"" value=""true"" />
                            <property name=""Expressions"">
                                <list element-type=""string"">
                                    <value>TotalPrice = Items.!{BruttoPrice}.sum()</value>
                                    <!--<value>TotalBruttoPrice = Items.!{BruttoPrice}.sum()</value>-->
                                    <value>TotalDiscount = Items.!{BruttoPrice - Price}.sum()</value>
                                    <value>TotalCashDiscount = Items.!{CashDiscount}.sum()</value>
                                </list>
                            </property>
                        </object>

                        <object id=""defaultRowCalculation"" type=""Dalnetix.TransferOrder.Common.SpringCalculation, Dalnetix.TransferOrder.Common"">
                            <property name=""IsRow"" value=""true"" />
                            <property name=""IsSummary"" value=""false"" />
                            <property name=""Expressions"">
                                <list element-type=""string"">
                                    <value>BruttoPrice = UnitPrice * Amount</value>
                                    <value>TotalPieces = Amount + FreePieces</value>
                                    <value>Price = (UnitPrice * (1 - (Discount/100) )) * Amount</value>
                                </list>
                            </property>
                        </object>
                    </objects>")
                    .BindProperty(x => x.SettingsKey).ToValue("TRANSFERORDERS_CALCULATION")
                    .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                    .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");

            // Puts the calculation document into the resolver as the third provider.
            ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(ctx, "TOCalculationSettingsResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("TOCalculationSettings");

            // The default here is an objects element with no children, so on its own this provider
            // contributes no object definitions. Any content comes from settings stored under the
            // key TRANSFERORDERS_CALCULATION_MOBILE.
            ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "TOCalculationSettingsMobileSpecific")
                    .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"" />")
                    .BindProperty(x => x.SettingsKey).ToValue("TRANSFERORDERS_CALCULATION_MOBILE")
                    .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                    .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");

            // Adapter for the mobile-specific calculation provider, listed fourth in
            // TODependencyResolver right after the general calculation adapter.
            ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(ctx, "TOCalculationSettingsMobileSpecificResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("TOCalculationSettingsMobileSpecific");
            

            // Same pattern as the mobile-specific provider: an objects document with no children
            // as the default, read under the key TRANSFERORDERS_CALCULATION_NATIVE.
            ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "TOCalculationSettingsNativeSpecific")
                    .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"" />")
                    .BindProperty(x => x.SettingsKey).ToValue("TRANSFERORDERS_CALCULATION_NATIVE")
                    .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                    .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");

            // Wraps the native-specific calculation provider as an IConfigurationAdapter under its
            // own name.
            ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(ctx, "TOCalculationSettingsNativeSpecificResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("TOCalculationSettingsNativeSpecific");
            #endregion


            // The file manager for order attachments. Storage goes through OrderStorageStrategy,
            // defined next, and content types come from the MimeTypeMapping dictionary.
            // DefaultMimeType is set to application/octet-stream, the generic binary content type.
            ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.SimpleFileManagerService>(ctx, "OrderFileManagerService")
                .BindProperty(x => x.StorageStrategy).ToRegistered<Dalnetix.Common.Service.Contract.FileStorage.IStorageStrategy>("OrderStorageStrategy")
                .BindProperty(x => x.FileRepositoryInfo).ToRegistered<Dalnetix.Common.Service.Contract.FileStorage.IFileRepositoryInfo>("FileRepositoryInfo")
                .BindProperty(x => x.DefaultMimeType).ToValue("application/octet-stream")
                .BindProperty(x => x.MimeTypeMapping).ToRegistered<IDictionary<string, string>>("MimeTypeMapping");


            // The storage strategy that OrderFileManagerService uses. It works with binary data
            // through BinaryDataDao and links that data to orders through the attachment and
            // instance DAOs.
            ContextRegistrations.RegisterNamed<Dalnetix.TOrder.Service.FileStorage.OrderBinaryDataStrategy>(ctx, "OrderStorageStrategy")
           .BindProperty(x => x.BinaryDataDao).ToRegistered<IBinaryDataDao>("BinaryDataDao")
           .BindProperty(x => x.ToAttachmentDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IToAttachmentDao>("ToAttachmentDao")
           .BindProperty(x => x.ToInstanceDao).ToRegistered<Dalnetix.TOrder.Dao.Contract.IToInstanceDao>("ToInstanceDao");

            // Builds the export helper from constructor arguments, so their order must match one
            // constructor of ZalrolinEsHelper. Moving, adding or removing an argument here changes
            // which constructor Spring picks, or makes creation fail when the context starts.
            ContextRegistrations.RegisterNamed<Dalnetix.TOrder.Export.Custom.Provider.ES.ZalrolinEsHelper>(ctx, "ZalrolinEsHelper")
                .BindConstructorArg<Dalnetix.Common.Service.Contract.IInstitutionSearchService>().ToRegistered("InstitutionSearchService")
                .BindConstructorArg<Dalnetix.TOrder.Service.Contract.IManageOrderService>().ToRegistered("ManageOrderService")
                .BindConstructorArg<Dalnetix.TOrder.Service.Contract.IMaintainDistributorService>().ToRegistered("MaintainDistributorService")
                .BindConstructorArg<Welvolor.Notification.INotification>().ToRegistered("Notification")
                .BindConstructorArg<Dalnetix.TOrder.Service.Notification.WinTemplateOrderParser>().ToInlineDefinition<Dalnetix.TOrder.Service.Notification.WinTemplateOrderParser>(o =>
                    o.BindProperty(x => x.TemplateStoreDao).ToRegistered<Dalnetix.Core.Dao.IDao<Dalnetix.Templates.Domain.TemplateStore>>("TemplateStoreDao")
                    .BindProperty(x => x.ExportService).ToRegistered<Dalnetix.Tools.Service.Contract.IExportService>("ExportService")
                    .BindProperty(x => x.SecurityService).ToRegistered<Dalnetix.Security.Service.Contract.ISecurityService>("SecurityService")
                ).BindConstructorArg<Dalnetix.Core.IResolver>()
                .ToInlineDefinition<Dalnetix.Common.Service.Resolver.Resolver>(r =>
                    r.BindProperty(x => x.Name).ToValue("FedicomDependencyResolver")
                    .BindProperty(x => x.Providers).To(Def.List<Dalnetix.Core.IConfigurationAdapter>(
                        Def.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(a =>
                            a.BindProperty(x => x.Settings).ToInlineDefinition<StringSettingsProvider>(p =>
                                p.BindProperty(x => x.SettingsKey).ToValue("VALIDATION")
                    .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                    .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache"))))))
                .BindConstructorArg<Dalnetix.Common.Service.Contract.IMaintainDynamicValuesService>().ToRegistered("MaintainDynamicValuesService")
                .BindConstructorArg<Dalnetix.Security.Service.Contract.ISecurityService>().ToRegistered("SecurityService")
                .BindConstructorArg<Dalnetix.TOrder.Export.Contract.GenericOrderHandler>().ToRegistered("OrderHandler")
                .BindConstructorArg<NHibernate.ISessionFactory>().ToRegistered("NHibernateSessionFactory")
                .BindConstructorArg<Dalnetix.Security.Service.Contract.IUserScopeFactory>().ToRegistered("UserScopeFactory")
                .BindConstructorArg<Dalnetix.OrgStructure.Service.Contract.IManageOrgStructureService>().ToRegistered("ManageOrgStructureService")
                .BindConstructorArg<System.Collections.Generic.List<System.Guid>>().ToValue(new List<Guid>
                {
                    new Guid("4D59801C-0486-4E2F-86AA-1E08A9F5D217"),
                    new Guid("074DCFEB-57C8-4064-AF1A-6CAF0C4C6DDB"),
                    new Guid("85C0C958-F0F7-4A25-B518-FE75AF3B0959"),
                    new Guid("B19DEED6-20A1-4419-A447-4E7A0ED8BD1D"),
                    new Guid("A3AE76EB-473B-44BB-84FE-CFCFA9A488AE"),
                    new Guid("9B8AF680-99C0-4332-8920-0FC68D25B3B4"),
                    new Guid("7E230EFE-F05E-4974-99D0-7FA16D344709"),
                    new Guid("E7434803-E729-48BE-BCA9-B51A281CF71C"),
                    new Guid("80A65D24-BA7E-49B0-BEE8-631CD257E57B"),
                    new Guid("7E0746AA-705D-41CF-A901-080F9E9206AE"),
                    new Guid("F439A3B6-ED35-447F-B269-82DD10508673")})
                .BindConstructorArg<Dalnetix.Core.Dao.IHibernateDaoSupportImpl>().ToRegistered("HibernateDaoSupportImpl");
        }
    }
}
