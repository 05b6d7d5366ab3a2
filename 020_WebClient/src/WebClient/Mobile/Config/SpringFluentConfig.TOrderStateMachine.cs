/*
 * Wires the transfer-order state machine into a Spring.NET application context. One static method
 * reads a cache interval from configuration and registers the canonical
 * STATEMACHINE_TRANSFERORDERS_* names as aliases of bean ids. It then registers those beans with
 * their property and constructor bindings. Composite actions and conditions refer to other beans
 * by id, so the save, switch-state, storno and not-new flows are built from smaller beans here
 * rather than in code. The caching model reader gets further bean ids as plain strings, so those
 * names must match the ids registered below.
 */
using PRIVONOR.Configuration;
using Welvolor.StateMachine;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.FileStorage;
using Dalnetix.Core.Dao;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.TOrder.Service.Settings;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.TransferOrder.Common;
using Dalnetix.TransferOrder.Common.WebClient;
using Microsoft.Extensions.Configuration;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using System.Collections.Generic;


namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Registers everything into ctx through ContextRegistrations, so call it on the context
        /// before anything asks that context for these names.
        /// </summary>
        public static void Init_statemachine_torder(AbstractApplicationContext ctx)
        {
            // GetValue returns the default 60 when Cache:StateModelIntervalMinutes is missing: a
            // setting of 15 gives 15, and no setting gives 60. The value is read once and bound as
            // a literal into TOModelPersistence, so a later configuration change does not reach a
            // context that is already built.
            int intervalMinutes = PRIVONOR.Configuration.AppConfiguration.Configuration.GetValue("Cache:StateModelIntervalMinutes", 60);

            //--------default actions and conditions

            // The canonical action name
            // this name is defined in the resource file of the state machine
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_SWITCH_STATE")
                // the bean id of the action
                .ToRegistered<IAction>("SwitchStateAction");
            // Each alias only points a state-machine name at a bean id. The behaviour comes from
            // whatever bean is registered under that id, so renaming a bean means updating its
            // alias too.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_CREATE_NEW")
                .ToRegistered<IAction>("CreateNewAction");
            // Resolves to the EmailAction bean below, which sends the TO_EMAIL event through the
            // "Notification" bean.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_EMAIL")
                .ToRegistered<IAction>("EmailAction");

            // Bestellung kopieren
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_CLONE_ORDER")
                .ToRegistered<IAction>("CloneOrderAction");
            // Resolves to a composite that clones the order first and then runs the whole
            // switch-state chain.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_STORNO_AND_CREATE_NEW")
                .ToRegistered<IAction>("StornoAndCreateNewAction");
            // Target is registered below without any bindings.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_ASK_BEFORE_DISCARD")
                .ToRegistered<IAction>("TOrderAskBeforeDiscardAction");
            // Goes to the stand-alone AuditAction bean. The save chain uses its own separate
            // AuditAction instance, SaveActionComp3.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_AUDIT")
                .ToRegistered<IAction>("AuditAction");
            // Goes to the stand-alone "Calculate" bean, not to SaveActionComp1, although both are
            // CalculateAction beans bound to the same CalculationManager.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_CALC")
                .ToRegistered<IAction>("Calculate");

            // Familienart holen
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_SAVE_FAMILY")
                .ToRegistered<IAction>("SaveFamily");
            
            // Target VerifyAction is a prototype, so every resolution of this name yields a fresh
            // instance.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_VERIFY")
                .ToRegistered<IAction>("VerifyAction");

            // DelayAction is registered right here, unlike most targets, with DelayMinutes fixed
            // at 0 by this binding.
            ContextRegistrations.RegisterNamed<DelayAction>(ctx, "DelayAction")
                .BindProperty(x => x.DelayMinutes).ToValue(0);
            // Alias for the DelayAction bean registered just above.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_DELAY")
                .ToRegistered<IAction>("DelayAction");

            // Target copies through DistributorDao and MaintainDynamicValuesService, as bound
            // further down.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_COPY_DCODE")
                .ToRegistered<IAction>("DistribCode2ProfileAction");

            // Target is the SaveFamilyGaltevanSKAction bean, which has the widest wiring of the
            // family actions.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_SAVE_FAMILY_GALTEVAN_SK")
                .ToRegistered<IAction>("SaveFamilyGaltevanSK");

            // Target bean is bound to CalculationManager and two sales-discount DAOs.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_CREATE_SALES_DISCOUNT")
                .ToRegistered<IAction>("CreateSalesDiscountAction");

            //--------default actions and conditions        

            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_UPDATE_NIF_TONUMBER")
                .ToRegistered<IAction>("ZalrolinEsUpdateNifToNumber");

            // This alias and STATEMACHINE_TRANSFERORDERS_EXCEPT_FSM_COND both register under
            // IAction. Their targets are the ExceptFsmTypeCondition and ExceptFsmTypeAction beans,
            // registered below without bindings.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_EXCEPT_FSM")
               .ToRegistered<IAction>("ExceptFsmTypeCondition");
            // The next two aliases reach the same IsTypeInCondition class. The second target
            // differs only in having Not set to true.
            ContextRegistrations.RegisterNamedAlias<ICondition>(ctx, "STATEMACHINE_TRANSFERORDERS_IS_TYPE_IN")
                .ToRegistered<ICondition>("IsTypeInConditionOrder");
            ContextRegistrations.RegisterNamedAlias<ICondition>(ctx, "STATEMACHINE_TRANSFERORDERS_NOT(IS_TYPE_IN)")
                .ToRegistered<ICondition>("NotIsTypeInConditionOrder");
            // Target uses ManageOrderService to decide the FSM type.
            ContextRegistrations.RegisterNamedAlias<ICondition>(ctx, "STATEMACHINE_TRANSFERORDERS_IS_FSMTYPE")
                .ToRegistered<ICondition>("IsFSMTypeConditionOrder");
            // IsInFutureCondition is a prototype with no bindings.
            ContextRegistrations.RegisterNamedAlias<ICondition>(ctx, "STATEMACHINE_TRANSFERORDERS_INFUTURE")
                .ToRegistered<ICondition>("IsInFutureConditionOrder");
            // The alias name and the bean id are both "NotNewCondition". TOModelPersistence also
            // receives this id as a string.
            ContextRegistrations.RegisterNamedAlias<ICondition>(ctx, "STATEMACHINE_TRANSFERORDERS_NOTNEW")
                .ToRegistered<ICondition>("NotNewCondition");
            // Target bean ExceptFsmTypeAction is registered below with no bindings.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_EXCEPT_FSM_COND")
               .ToRegistered<IAction>("ExceptFsmTypeAction");
            // Target gets DistributorInstitutionCodeDao under the property name
            // DistribInstCodeDao.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_SAVE_CUST_NO")
               .ToRegistered<IAction>("SaveCustomerNumberAction");

            // Both WinClient view and voucher-edit names map to the EmptyAction prototype
            // "Order.NoAction", so running them does no action work of its own.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "WinClient.TransferOrders.View_Action")
               .ToRegistered<IAction>("Order.NoAction");
            // Shares the same no-op target as the view name.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "WinClient.TransferOrders.VoucherEdit_Action")
               .ToRegistered<IAction>("Order.NoAction");
            // Bestellbestätigung drucken und unterzeichnen
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_PRINTANDSIGN")
                .ToRegistered<IAction>("SignOrderConfirmationAction");

            // Mail Conffirmation mit Attachment
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_ATTEMAIL")
                .ToRegistered<IAction>("AttEmailAction");

            // Bean that SignOrderConfirmationAction below takes as its StorageStrategy. It is
            // registered with no bindings.
            ContextRegistrations.RegisterNamed<CacheFileStrategy>(ctx, "CacheStorageStrategy");

            // A prototype, so each resolution gets its own instance. Storage comes from the
            // CacheStorageStrategy bean above, and templates come from TemplateStoreDao plus
            // DalnetixTemplateProcessor.
            ContextRegistrations.RegisterNamed<SignOrderConfirmationAction>(ctx, "SignOrderConfirmationAction")
                               .AsPrototype()
                               .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                               .BindProperty(x => x.StorageStrategy).ToRegistered("CacheStorageStrategy")
                               .BindProperty(x => x.TemplateStoreDao).ToRegistered("TemplateStoreDao")
                               .BindProperty(x => x.OrderService).ToRegistered("ManageOrderService")
                               .BindProperty(x => x.DalnetixTemplateProcessor).ToRegistered("DalnetixTemplateProcessor")
                               .BindProperty(x => x.UserDao).ToRegistered("UserDao");

            // Prototype with its own set of services. Notification comes from
            // "DalnetixNotification", not the "Notification" bean used by EmailAction and
            // OrderLinkEmailAction.
            ContextRegistrations.RegisterNamed<AttEmailAction>(ctx, "AttEmailAction")
                               .AsPrototype()
                               .BindProperty(x => x.ManageOrgStructure).ToRegistered("ManageOrgStructureService")
                               .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                               .BindProperty(x => x.OrderService).ToRegistered("ManageOrderService")
                               .BindProperty(x => x.Notification).ToRegistered("DalnetixNotification")
                               .BindProperty(x => x.DalnetixTemplateProcessor).ToRegistered("DalnetixTemplateProcessor")
                               .BindProperty(x => x.ChannelFactory).ToRegistered("SpringChannelFactory")
                               .BindProperty(x => x.DataAdapterFactory).ToRegistered("SpringDataAdapterFactory")
                               .BindProperty(x => x.AuditService).ToRegistered("AuditService");

            // Two different future checks are registered: this name goes to FutureCondition, and
            // STATEMACHINE_TRANSFERORDERS_INFUTURE goes to IsInFutureCondition.
            ContextRegistrations.RegisterNamedAlias<ICondition>(ctx, "STATEMACHINE_TRANSFERORDERS_FUTURE")
               .ToRegistered<ICondition>("FutureCondition");

            // The model reader receives most collaborators as bean-id strings rather than
            // references. These include SaveAction for the initial and later saves,
            // SwitchStateAction as the entry action, TONotNewConditionEdit, NotNewCondition and
            // DataOwnerShiftRightCondition. The container does not check these strings, so a
            // misspelt id only shows up when the reader looks it up. ActionFilter is a list with
            // one entry, CLONE_SELECTED. CacheKey TO_StateMachine and IntervalMinutes control its
            // caching in CacheService.
            ContextRegistrations.RegisterNamed<CachingDalnetixModelReader>(ctx, "TOModelPersistence")
                .BindProperty(x => x.ActionFilter).ToList(Def.Value("CLONE_SELECTED"))
                .BindProperty(x => x.StateShiftDao).ToRegistered("StateShiftDao")
                .BindProperty(x => x.StateRightDao).ToRegistered("StateRightDao")
                .BindProperty(x => x.InitialSaveAction).ToValue("SaveAction")
                .BindProperty(x => x.SaveAction).ToValue("SaveAction")
                .BindProperty(x => x.EntryAction).ToValue("SwitchStateAction")
                .BindProperty(x => x.NotNewConditionEdit).ToValue("TONotNewConditionEdit")
                .BindProperty(x => x.NotNewCondition).ToValue("NotNewCondition")
                .BindProperty(x => x.StateShiftRightCondition)
                    .ToValue("DataOwnerShiftRightCondition")
                .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                .BindProperty(x => x.CacheKey).ToValue("TO_StateMachine")
                .BindProperty(x => x.IntervalMinutes).ToValue(intervalMinutes);

            // Constructor argument 0 is the model reader above and argument 1 is CacheService. The
            // listener therefore works on the same reader instance and cache service bean that
            // TOModelPersistence uses.
            ContextRegistrations.RegisterNamed<StateModelCacheRefreshListener>(ctx, "TOStateModelRefreshListener")
                .BindConstructorArg<ICachingModelReader>(0).ToRegistered("TOModelPersistence")
                .BindConstructorArg<IEvictableCacheService>(1).ToRegistered("CacheService");

            // Registered with no bindings. The STATEMACHINE_TRANSFERORDERS_UPDATE_NIF_TONUMBER
            // alias points here.
            ContextRegistrations.RegisterNamed<ZalrolinEsUpdateNifToNumber>(ctx, "ZalrolinEsUpdateNifToNumber");

            // Target of both WinClient aliases. It is a prototype, so each lookup creates a new
            // EmptyAction.
            ContextRegistrations.RegisterNamed<EmptyAction>(ctx, "Order.NoAction")
               .AsPrototype();

            // CreateNewAction uses InstitutionSearchService and ManageOrderService.
            ContextRegistrations.RegisterNamed<CreateNewAction>(ctx, "CreateNewAction")
                .BindProperty(x => x.InstitutionSearch).ToRegistered("InstitutionSearchService")
                .BindProperty(x => x.ManageOrder).ToRegistered("ManageOrderService");
            // Stand-alone audit bean reached through STATEMACHINE_TRANSFERORDERS_AUDIT.
            ContextRegistrations.RegisterNamed<AuditAction>(ctx, "AuditAction")               
                .BindProperty(x => x.AuditService).ToRegistered("AuditService");

            // Second step of the composite SaveAction. Its wiring is identical to
            // SwitchStateActionComp1, but the two are separate beans, so a change to one does not
            // affect the other. OrderNumberGenerator comes from the default-registered generator.
            ContextRegistrations.RegisterNamed<SaveAction>(ctx, "SaveActionComp2")
                .BindProperty(x => x.ToTemplateDao).ToRegistered("ToTemplateDao")
                .BindProperty(x => x.ToInstanceDao).ToRegistered("ToInstanceDao")
                .BindProperty(x => x.ToValueDao).ToRegistered("ToValueDao")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
                .BindProperty(x => x.DistributorDao).ToRegistered("DistributorDao")
                .BindProperty(x => x.ToInstanceStateDao).ToRegistered("ToInstanceStateDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.CreateOrderDtoHelper).ToRegistered("CreateOrderDtoHelper")
                .BindProperty(x => x.DistributorInstitutionCodeDao).ToRegistered("DistributorInstitutionCodeDao")
                .BindProperty(x => x.OrderNumberGenerator).ToRegisteredDefault();
                

            // First step of SaveAction, so the order is calculated before it is persisted.
            ContextRegistrations.RegisterNamed<CalculateAction>(ctx, "SaveActionComp1")                
                .BindProperty(x => x.CalculationManager).ToRegistered("CalculationManager");

            // Third step of SaveAction, so auditing runs after calculation and persistence.
            ContextRegistrations.RegisterNamed<AuditAction>(ctx, "SaveActionComp3")
                .BindProperty(x => x.AuditService).ToRegistered("AuditService");


            // Passes its components as constructor argument 0, in the list order Comp1, Comp2,
            // Comp3: calculate, save, audit. Reordering the list changes that sequence. This bean
            // id is also what TOModelPersistence names as InitialSaveAction and SaveAction.
            ContextRegistrations.RegisterNamed<CompositeAction>(ctx, "SaveAction")
                .BindConstructorArg<IList<IAction>>(0)
                    .ToList(Def.Reference<IAction>("SaveActionComp1"),
                                    Def.Reference<IAction>("SaveActionComp2"),
                                    Def.Reference<IAction>("SaveActionComp3"));

            // actions of STATEMACHINE_TRANSFERORDERS_SWITCH_STATE
            ContextRegistrations.RegisterNamed<CompositeAction>(ctx, "SwitchStateAction")
                // 1st constructor argument
                .BindConstructorArg<IList<IAction>>(0)
                    .ToList(Def.Reference<IAction>("SwitchStateActionComp1"),
                                    Def.Reference<IAction>("SwitchStateActionComp2"));

            // actions of STATEMACHINE_TRANSFERORDERS_CLONE_ORDER
            ContextRegistrations.RegisterNamed<CloneTOAction>(ctx, "CloneOrderAction")
                .BindProperty(x => x.OrderService).ToRegistered("ManageOrderService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

            // Runs CloneOrderAction and then the full SwitchStateAction composite, which itself
            // saves and then switches state.
            ContextRegistrations.RegisterNamed<CompositeAction>(ctx, "StornoAndCreateNewAction")
                .BindConstructorArg<IList<IAction>>(0)
                    .ToList(Def.Reference<IAction>("CloneOrderAction"),
                                     Def.Reference<IAction>("SwitchStateAction"));

            // ask to before discarding unsaved changes
            ContextRegistrations.RegisterNamed<AskUserBeforeDiscardAction>(ctx, "TOrderAskBeforeDiscardAction");


            // Save step of the switch-state composite. SplitAction and OPESplitAction also take
            // this same bean as their SaveAction constructor argument, so changing its wiring
            // affects both split flows.
            ContextRegistrations.RegisterNamed<SaveAction>(ctx, "SwitchStateActionComp1")
                .BindProperty(x => x.ToTemplateDao).ToRegistered("ToTemplateDao")
                .BindProperty(x => x.ToInstanceDao).ToRegistered("ToInstanceDao")
                .BindProperty(x => x.ToValueDao).ToRegistered("ToValueDao")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
                .BindProperty(x => x.DistributorDao).ToRegistered("DistributorDao")
                .BindProperty(x => x.ToInstanceStateDao).ToRegistered("ToInstanceStateDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.CreateOrderDtoHelper).ToRegistered("CreateOrderDtoHelper")
                .BindProperty(x => x.DistributorInstitutionCodeDao).ToRegistered("DistributorInstitutionCodeDao")
                .BindProperty(x => x.OrderNumberGenerator).ToRegisteredDefault();

            // State-switch step, run after the save in SwitchStateAction. Unlike the save beans it
            // gets no DistributorDao, DistributorInstitutionCodeDao or OrderNumberGenerator.
            ContextRegistrations.RegisterNamed<SwitchStateAction>(ctx, "SwitchStateActionComp2")
                .BindProperty(x => x.ToTemplateDao).ToRegistered("ToTemplateDao")
                .BindProperty(x => x.ToInstanceDao).ToRegistered("ToInstanceDao")
                .BindProperty(x => x.ToValueDao).ToRegistered("ToValueDao")
                .BindProperty(x => x.ToInstanceStateDao).ToRegistered("ToInstanceStateDao")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.CreateOrderDtoHelper).ToRegistered("CreateOrderDtoHelper");

            // Differs from OrderLinkEmailAction only in its class and in EventName TO_EMAIL. Both
            // use the "Notification" bean, not "DalnetixNotification".
            ContextRegistrations.RegisterNamed<EmailAction>(ctx, "EmailAction")
                .BindProperty(x => x.EventName).ToValue("TO_EMAIL")
                .BindProperty(x => x.Notification).ToRegistered("Notification")
                .BindProperty(x => x.ManageOrgStructure).ToRegistered("ManageOrgStructureService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

            // Alias for the link e-mail action, which is registered right after it.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_TRANSFERORDERS_LINK_EMAIL")
                        .ToRegistered<IAction>("OrderLinkEmailAction");
 
 
            // Sends the TO_LINK_EMAIL event and otherwise has the same bindings as EmailAction.
            ContextRegistrations.RegisterNamed<OrderLinkEmailAction>(ctx, "OrderLinkEmailAction")
                .BindProperty(x => x.EventName).ToValue("TO_LINK_EMAIL")
                .BindProperty(x => x.Notification).ToRegistered("Notification")
                .BindProperty(x => x.ManageOrgStructure).ToRegistered("ManageOrgStructureService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");


            // Target of STATEMACHINE_TRANSFERORDERS_CALC and a separate instance from
            // SaveActionComp1.
            ContextRegistrations.RegisterNamed<CalculateAction>(ctx, "Calculate")
                .BindProperty(x => x.CalculationManager).ToRegistered("CalculationManager");
            
            // Family save that works through the order DAOs, DramerexTypeDao and SecurityService
            // only.
            ContextRegistrations.RegisterNamed<SaveFamilyAction>(ctx, "SaveFamily")
                .BindProperty(x => x.ToTemplateDao).ToRegistered("ToTemplateDao")
                .BindProperty(x => x.ToInstanceDao).ToRegistered("ToInstanceDao")
                .BindProperty(x => x.ToValueDao).ToRegistered("ToValueDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

            // Besides the DAOs, this variant also gets CalculationManager, ManageOrderService,
            // ProductSearchService and the default OrderNumberGenerator.
            ContextRegistrations.RegisterNamed<SaveFamilyGaltevanSKAction>(ctx, "SaveFamilyGaltevanSK")
                .BindProperty(x => x.ToTemplateDao).ToRegistered("ToTemplateDao")
                .BindProperty(x => x.ToInstanceDao).ToRegistered("ToInstanceDao")
                .BindProperty(x => x.ToValueDao).ToRegistered("ToValueDao")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.CreateOrderDtoHelper).ToRegistered("CreateOrderDtoHelper")
                .BindProperty(x => x.DistributorInstitutionCodeDao).ToRegistered("DistributorInstitutionCodeDao")
                .BindProperty(x => x.CalculationManager).ToRegistered("CalculationManager")
                .BindProperty(x => x.OrderNumberGenerator).ToRegisteredDefault()
                .BindProperty(x => x.OrderService).ToRegistered("ManageOrderService")
                .BindProperty(x => x.ProductSearchService).ToRegistered("ProductSearchService");

            // Registered without a name as the default OrderNumberGenerator. Every
            // ToRegisteredDefault binding in this method resolves to it. Its constructor takes the
            // SecurityService bean.
            ContextRegistrations.RegisterDefault<OrderNumberGenerator>(ctx)
            .BindConstructorArg<ISecurityService>().ToRegistered("SecurityService");

            // Registered directly under the state-machine name, with no alias, as a prototype. Its
            // three constructor arguments are matched by type: DAO support, the default generator
            // and the SwitchStateActionComp1 save bean.
            ContextRegistrations.RegisterNamed<SplitAction>(ctx, "STATEMACHINE_TRANSFERORDERS_SPLIT")
                .AsPrototype()
                .BindConstructorArg<IHibernateDaoSupportImpl>().ToRegistered("HibernateDaoSupportImpl")
                .BindConstructorArg<OrderNumberGenerator>().ToRegisteredDefault()
                .BindConstructorArg<SaveAction>().ToRegistered("SwitchStateActionComp1");


            // Target of STATEMACHINE_TRANSFERORDERS_CREATE_SALES_DISCOUNT.
            ContextRegistrations.RegisterNamed<CreateSalesDiscountAction>(ctx, "CreateSalesDiscountAction")
                .BindProperty(x => x.CalculationManager).ToRegistered("CalculationManager")
                .BindProperty(x => x.SalesDiscountDao).ToRegistered("SalesDiscountDao")
                .BindProperty(x => x.SalesDiscountTorelDao).ToRegistered("SalesDiscountTorelDao");

            // Validation comes from the TOValidationService bean.
            ContextRegistrations.RegisterNamed<VerifyAction>(ctx, "VerifyAction")
                // needs prototype because of the order-related VO
                .AsPrototype()
                .BindProperty(x => x.ValidationService).ToRegistered("TOValidationService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

            // Target of STATEMACHINE_TRANSFERORDERS_COPY_DCODE.
            ContextRegistrations.RegisterNamed<DistribCode2ProfileAction>(ctx, "DistribCode2ProfileAction")
                .BindProperty(x => x.DistributorDao).ToRegistered("DistributorDao")
                .BindProperty(x => x.MaintainDynamicValuesService).ToRegistered("MaintainDynamicValuesService");

            // A prototype that reads TOSettingsProvider. It is the second branch of the
            // NotNewCondition disjunction.
            ContextRegistrations.RegisterNamed<IsDefaultCondition>(ctx, "IsDefaultCondition")
                .AsPrototype().BindProperty(x => x.SettingsProvider).ToRegistered("TOSettingsProvider");


            // Edit check for the role name WinClient.TransferOrders.Edit. It uses
            // RoleDefinitionDao and SecurityService, and TONotNewConditionEdit combines it with
            // NotNewCondition.
            ContextRegistrations.RegisterNamed<CanEditCondition>(ctx, "CanEditTOCondition")
                .AsPrototype().BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.EditRoleName).ToValue("WinClient.TransferOrders.Edit")
                .BindProperty(x => x.RoleDefinitionDao).ToRegistered("RoleDefinitionDao");

            // Combines NotNewCondition and CanEditTOCondition without setting IsDisjunction,
            // unlike NotNewCondition below. TOModelPersistence names this bean as
            // NotNewConditionEdit.
            ContextRegistrations.RegisterNamed<CompositeCondition>(ctx, "TONotNewConditionEdit")
                .AsPrototype().BindProperty(x => x.Conditions).ToList(
                    Def.Reference<ICondition>("NotNewCondition"), Def.Reference<ICondition>("CanEditTOCondition"));

            // Negates the single listed condition, IsNewCondition.
            ContextRegistrations.RegisterNamed<NotCondition>(ctx, "NotNewConditionInner")
               .AsPrototype().BindProperty(x => x.Conditions).ToList(
                   Def.Reference<ICondition>("IsNewCondition"));

            // IsDisjunction is true, so either branch is enough: an order that is not new, or an
            // IsDefaultCondition match.
            ContextRegistrations.RegisterNamed<CompositeCondition>(ctx, "NotNewCondition")
                .AsPrototype().BindProperty(x => x.IsDisjunction).ToValue(true)
                .BindProperty(x => x.Conditions).ToList(
                    Def.Reference<ICondition>("NotNewConditionInner"),
                    Def.Reference<ICondition>("IsDefaultCondition"));

            // Shares the name ExceptFsmTypeCondition with its class and is registered with no
            // bindings.
            ContextRegistrations.RegisterNamed<ExceptFsmTypeCondition>(ctx, "ExceptFsmTypeCondition");
            // Plain type check, which the NotIsTypeInConditionOrder bean below reuses in negated
            // form.
            ContextRegistrations.RegisterNamed<IsTypeInCondition>(ctx, "IsTypeInConditionOrder")
                .AsPrototype();
            // Same class as IsTypeInConditionOrder, with Not set to true.
            ContextRegistrations.RegisterNamed<IsTypeInCondition>(ctx, "NotIsTypeInConditionOrder")
                .AsPrototype()
                .BindProperty(x => x.Not).ToValue(true);

            // A prototype that checks the FSM type through ManageOrderService.
            ContextRegistrations.RegisterNamed<IsFSMTypeCondition>(ctx, "IsFSMTypeConditionOrder")
                .AsPrototype().BindProperty(x => x.OrderService).ToRegistered("ManageOrderService");
            // A prototype with no bindings.
            ContextRegistrations.RegisterNamed<IsInFutureCondition>(ctx, "IsInFutureConditionOrder")
                .AsPrototype();
            // Shared bean with no bindings, reached through STATEMACHINE_TRANSFERORDERS_FUTURE.
            ContextRegistrations.RegisterNamed<FutureCondition>(ctx, "FutureCondition");

            // Alias for the check whose bean is registered right below it.
            ContextRegistrations.RegisterNamedAlias<ICondition>(ctx, "STATEMACHINE_TRANSFERORDERS_CR_MUST_EXIST")
                .ToRegistered<ICondition>("CRMustExistForOrderCondition");

            // A prototype that uses ManageActivityService and TOSettingsProvider, the same
            // settings bean that IsDefaultCondition uses.
            ContextRegistrations.RegisterNamed<CRMustExistForOrderCondition>(ctx, "CRMustExistForOrderCondition")
                .AsPrototype()
                .BindProperty(x => x.ManageActivityService).ToRegistered("ManageActivityService")
                .BindProperty(x => x.SettingsProvider).ToRegistered("TOSettingsProvider");

            // Target of the STATEMACHINE_TRANSFERORDERS_EXCEPT_FSM_COND alias.
            ContextRegistrations.RegisterNamed<ExceptFsmTypeAction>(ctx, "ExceptFsmTypeAction");

            // Target of STATEMACHINE_TRANSFERORDERS_SAVE_CUST_NO.
            ContextRegistrations.RegisterNamed<SaveCustomerNumberAction>(ctx, "SaveCustomerNumberAction")
                .BindProperty(x => x.DistribInstCodeDao).ToRegistered("DistributorInstitutionCodeDao");
                       

            // Wired exactly like STATEMACHINE_TRANSFERORDERS_SPLIT, with the same three
            // constructor arguments, but uses the OPESplitAction class.
            ContextRegistrations.RegisterNamed<OPESplitAction>(ctx, "STATEMACHINE_TRANSFERORDERS_OPESPLIT")
                .AsPrototype()
                .BindConstructorArg<IHibernateDaoSupportImpl>().ToRegistered("HibernateDaoSupportImpl")
                .BindConstructorArg<OrderNumberGenerator>().ToRegisteredDefault()
                .BindConstructorArg<SaveAction>().ToRegistered("SwitchStateActionComp1");

            // Registered under its state-machine name with no alias and no bindings.
            ContextRegistrations.RegisterNamed<CopyPieces2ToPiecesAction>(ctx, "STATEMACHINE_TRANSFERORDERS_PCS2_TO_PCS");
            
            // Reads the settings entry TRANSFERORDERS_NOTIF_LIMITS through ModuleSettingDao, with
            // SettingsCache as its cache.
            ContextRegistrations.RegisterNamed<TONotificationDiscountLevelsSettingsProvider>(ctx, "TONotificationDiscountLevelsSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("TRANSFERORDERS_NOTIF_LIMITS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            // Registered under an id built from another bean's name. It sends through the same
            // "Notification" bean as EmailAction.
            ContextRegistrations.RegisterNamed<MobileSendEmailProvider>(ctx, "EmailByLimitsAction_SendEmailProvider")
                .BindProperty(x => x.Notification).ToRegistered("Notification");
        }      
    }
}
