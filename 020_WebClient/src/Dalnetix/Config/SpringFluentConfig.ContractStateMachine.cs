/*
 * Registers in a Spring.NET application context every object the contract state machine looks up
 * by name. These are a cached model reader for state shifts and rights, a cache-refresh listener
 * bound to that reader, a process factory, and the concrete actions and conditions. It also adds
 * string aliases that map state-model keys and screen permission keys onto those objects. Objects
 * refer to each other only through name strings, so each string here must match a registration
 * exactly. Some aliases are declared before their target, so names are only matched when the
 * context resolves them. Init_statemachine_contract does all registration in one pass, and
 * RegisterSyteviaExport shares the wiring of the two export steps.
 */
using Dalnetix.Contract.Service.StateMachine;
using Microsoft.Extensions.Configuration;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;

namespace Dalnetix.Config;

public static partial class SpringFluentConfig
{
    #region Contract

    /// <summary>
    /// Must run against the same context that holds the shared services named below, such as
    /// ContractDao, CacheService, SecurityService and IsNewCondition, since every ToRegistered and
    /// Def.Reference resolves by these exact strings.
    /// </summary>
    public static void Init_statemachine_contract(AbstractApplicationContext ctx)
    {
        // Falls back to 60 when the key is absent, so a setting of 15 gives the reader an
        // IntervalMinutes of 15, and an empty configuration gives 60.
        int cacheStateInterval = PRIVONOR.Configuration.AppConfiguration.Configuration.GetValue("Cache:StateModelIntervalMinutes", 60);

        // Registered without AsPrototype, so the context keeps one shared reader. The action and
        // condition properties are bound with ToValue, so the reader receives object names, not
        // objects. Renaming ContractSwitchStateAction or NotNewConditionEditContract below
        // therefore means updating these strings too. All three action slots name the same
        // switch-state action.
        ContextRegistrations
            .RegisterNamed<Dalnetix.StateMachine.CachingDalnetixModelReader>(ctx, "ContractModelPersistence")
                .BindProperty(x => x.StateShiftDao).ToRegistered("StateShiftDao")
                .BindProperty(x => x.StateRightDao).ToRegistered("StateRightDao")
                .BindProperty(x => x.InitialSaveAction).ToValue("ContractSwitchStateAction")
                .BindProperty(x => x.SaveAction).ToValue("ContractSwitchStateAction")
                .BindProperty(x => x.EntryAction).ToValue("ContractSwitchStateAction")
                .BindProperty(x => x.NotNewConditionEdit).ToValue("NotNewConditionEditContract")
                .BindProperty(x => x.NotNewCondition).ToValue("NotNewConditionContract")
                .BindProperty(x => x.StateShiftRightCondition).ToValue("StateShiftRightCondition")
                .BindProperty(x => x.UseStateShiftKeyAsDescription).ToValue(true)
                .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                .BindProperty(x => x.CacheKey).ToValue("ContractMgmt_StateModel")
                .BindProperty(x => x.IntervalMinutes).ToValue(cacheStateInterval);

        // Constructor argument 0 is the reader registered just above and argument 1 the shared
        // cache service, so both must implement the interfaces given in the type arguments. The
        // listener then works on the same reader instance the state machine uses.
        ContextRegistrations
            .RegisterNamed<Dalnetix.StateMachine.StateModelCacheRefreshListener>(ctx, "ContractStateModelRefreshListener")
                .BindConstructorArg<Dalnetix.StateMachine.ICachingModelReader>(0).ToRegistered("ContractModelPersistence")
                .BindConstructorArg<Dalnetix.Cache.Service.Contract.IEvictableCacheService>(1).ToRegistered("CacheService");

        // ProcessFactory comes from the namespace imported at the top of the file and, like the
        // reader, is registered without AsPrototype.
        ContextRegistrations
            .RegisterNamed<ProcessFactory>(ctx, "ContractProcessFactory")
                .BindProperty(x => x.ContractDao).ToRegistered("ContractDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");


        // The STATEMACHINE_CONTRACTS_ keys are the action names the state model refers to. Each
        // alias only forwards to a registered object, and several keys may share one target. This
        // key and CREATE_NEW below both resolve to ContractSwitchStateAction.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SWITCH_STATE")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractSwitchStateAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_CLEAR_MANDATORY")
                .ToRegistered<Welvolor.StateMachine.IAction>("ClearMandatoryAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_CREATE_NEW")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractSwitchStateAction");
        // The XML and PDF export keys point to two separate registrations made through
        // RegisterSyteviaExport near the end of the method.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SYTEVIA_EXPORT")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractSyteviaExportAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SYTEVIA_EXPORT_PDF")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractSyteviaExportPdfAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SYTEVIA_CALC")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractCalcAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_FILL_ELECTRONIC_NUMBER")
                .ToRegistered<Welvolor.StateMachine.IAction>("FillElectronicNumberAction");

        // Copying values goes through CopyValueAction, which is wired only with CoFieldDao.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_COPY_VALUE")
                .ToRegistered<Welvolor.StateMachine.IAction>("CopyValueAction");

        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_VERIFY")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractVerifyAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_ASK_BEFORE_DISCARD")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractAskBeforeDiscardAction");
        // This key resolves to Contract.NoAction, an EmptyAction registration, and so do
        // SYTEVIA_STAV_COMMISSION, SYTEVIA_NETTO_CALC, SYTEVIA_PROVIZE and SET_STATE_FOR_CHILDREN
        // below. To give one of them its own behaviour, point its alias elsewhere, since changing
        // the shared target affects all of them.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_UKONCI_PODRIADENE")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SAVE")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractSaveAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SYTEVIA_STAV_COMMISSION")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SYTEVIA_NETTO_CALC")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SYTEVIA_PROVIZE")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");

        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SET_STATE_FOR_CHILDREN")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");

        // These two keys follow the same IAction alias scheme as the actions but point to objects
        // registered as conditions further down.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_IS_TYPE_IN")
                .ToRegistered<Welvolor.StateMachine.IAction>("IsTypeInCondition");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_MODELSTATE_IS_VALID")
                .ToRegistered<Welvolor.StateMachine.IAction>("ModelStateIsValidCondition");

        // Send SMS authorize message.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_SMS_AUTH")
                .ToRegistered<Welvolor.StateMachine.IAction>("SMSAuthorizeAction");

        // As a prototype, each resolution yields a new instance. This one object backs the
        // reader's three action names and four aliases: SWITCH_STATE, CREATE_NEW, Edit_Action and
        // EditAttachments_Action.
        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.ContractSwitchStateAction>(ctx, "ContractSwitchStateAction").AsPrototype()
                .BindProperty(x => x.ContractDao).ToRegistered("ContractDao")
                .BindProperty(x => x.CoValueDao).ToRegistered("CoValueDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

        // Reached only through the STATEMACHINE_CONTRACTS_SAVE alias, because the reader's
        // SaveAction property names ContractSwitchStateAction instead. It gets the same DAOs as
        // the switch-state action but no security service.
        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.SaveAction>(ctx, "ContractSaveAction").AsPrototype()
                .BindProperty(x => x.ContractDao).ToRegistered("ContractDao")
                .BindProperty(x => x.CoValueDao).ToRegistered("CoValueDao");

        // The ValidationService property is bound to the registration named
        // SyteviaValidationService, so the name differs from the property.
        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.ContractVerifyAction>(ctx, "ContractVerifyAction").AsPrototype()
                .BindProperty(x => x.CoFieldDao).ToRegistered("CoFieldDao")
                .BindProperty(x => x.ValidationTranslationSettingsProvider).ToRegistered("ValidationTranslationSettingsProvider")
                .BindProperty(x => x.ValidationService).ToRegistered("SyteviaValidationService");

        // Registered with no bound properties, so it gets no injected dependencies from this
        // context.
        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.StateMachine.ClearMandatoryAction>(ctx, "ClearMandatoryAction").AsPrototype();

        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.CopyValueAction>(ctx, "CopyValueAction").AsPrototype()
                .BindProperty(x => x.CoFieldDao).ToRegistered("CoFieldDao");

        // Like the two conditions below, this prototype is created with no injected properties.
        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.ContractAskBeforeDiscardAction>(ctx, "ContractAskBeforeDiscardAction").AsPrototype();

        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.IsTypeInCondition>(ctx, "IsTypeInCondition").AsPrototype();

        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.ModelStateIsValidCondition>(ctx, "ModelStateIsValidCondition").AsPrototype();

        // Reached through STATEMACHINE_CONTRACTS_SMS_AUTH. Each property is bound to a
        // registration of the same name, except TemplateProcessor, which takes
        // DalnetixTemplateProcessor.
        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.SMSAuthorizeAction>(ctx, "SMSAuthorizeAction").AsPrototype()
                .BindProperty(x => x.PrintTemplateSettingsProvider).ToRegistered("PrintTemplateSettingsProvider")
                .BindProperty(x => x.SQLRunnerDao).ToRegistered("SQLRunnerDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.PersonSearchService).ToRegistered("PersonSearchService")
                .BindProperty(x => x.TokenManager).ToRegistered("TokenManager")
                .BindProperty(x => x.Notification).ToRegistered("Notification")
                .BindProperty(x => x.TemplateManager).ToRegistered("TemplateManager")
                .BindProperty(x => x.ContractNoteService).ToRegistered("ContractNoteService")
                .BindProperty(x => x.TokenAuditService).ToRegistered("TokenAuditService")
                .BindProperty(x => x.TemplateProcessor).ToRegistered("DalnetixTemplateProcessor")
                .BindProperty(x => x.NotificationLanguageResolver).ToRegistered("NotificationLanguageResolver");

        // The SYTEVIA steps the aliases above name: export (XML, PDF), calculation, electronic number.
        RegisterSyteviaExport<SyteviaExportAction>(ctx, "ContractSyteviaExportAction");
        // The constraint on RegisterSyteviaExport requires SyteviaExportPdfAction to derive from
        // SyteviaExportAction, so the PDF step receives exactly the same eight services as the XML
        // step.
        RegisterSyteviaExport<SyteviaExportPdfAction>(ctx, "ContractSyteviaExportPdfAction");
        // Calculation needs only CoValueDao and the SYTEVIA contract service, unlike the export
        // steps.
        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.CalcAction>(ctx, "ContractCalcAction").AsPrototype()
                .BindProperty(x => x.CoValueDao).ToRegistered("CoValueDao")
                .BindProperty(x => x.SYTEVIAContractService).ToRegistered("SYTEVIAContractService");
        // The Dao property takes the registration named HibernateDaoSupportImpl, the same object
        // the AFP commission action receives as constructor argument 5.
        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.FillElectronicNumberAction>(ctx, "FillElectronicNumberAction").AsPrototype()
                .BindProperty(x => x.Dao).ToRegistered("HibernateDaoSupportImpl");
        // Shared through aliases by eight of the nine screen permission keys below, with each
        // resolution creating a fresh prototype.
        ContextRegistrations
            .RegisterNamed<Dalnetix.Contract.Service.StateMachine.SyteviaCanSeeCondition>(ctx, "SyteviaCanSeeCondition").AsPrototype()
                .BindProperty(x => x.ContractService).ToRegistered("ContractService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

        // Screen permissions: most screens use SyteviaCanSeeCondition, while ChangeType is always
        // allowed through Contract.NoCondition. Pair each _Condition key with its _Action key
        // below.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.ICondition>(ctx, "WinClient.Contracts.Edit_Condition")
                .ToRegistered<Welvolor.StateMachine.ICondition>("SyteviaCanSeeCondition");
        // Each screen key has a _Condition alias and a matching _Action alias, and the two halves
        // are resolved separately by name. Adding a screen means registering both keys.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.ICondition>(ctx, "WinClient.Contracts.View_Condition")
                .ToRegistered<Welvolor.StateMachine.ICondition>("SyteviaCanSeeCondition");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.ICondition>(ctx, "WinClient.Contracts.PrintPDF_Condition")
                .ToRegistered<Welvolor.StateMachine.ICondition>("SyteviaCanSeeCondition");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.ICondition>(ctx, "WinClient.Contracts.EditAttachments_Condition")
                .ToRegistered<Welvolor.StateMachine.ICondition>("SyteviaCanSeeCondition");
        // ChangeType is the only screen key mapped to Contract.NoCondition, a TrueCondition
        // registration, rather than to SyteviaCanSeeCondition.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.ICondition>(ctx, "WinClient.Contracts.ChangeType_Condition")
                .ToRegistered<Welvolor.StateMachine.ICondition>("Contract.NoCondition");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.ICondition>(ctx, "WinClient.Contracts.Print_Condition")
                .ToRegistered<Welvolor.StateMachine.ICondition>("SyteviaCanSeeCondition");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.ICondition>(ctx, "WinClient.Contracts.ViewNotes_Condition")
                .ToRegistered<Welvolor.StateMachine.ICondition>("SyteviaCanSeeCondition");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.ICondition>(ctx, "WinClient.Contracts.EditNotes_Condition")
                .ToRegistered<Welvolor.StateMachine.ICondition>("SyteviaCanSeeCondition");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.ICondition>(ctx, "WinClient.Contracts.ShiftState_Condition")
                .ToRegistered<Welvolor.StateMachine.ICondition>("SyteviaCanSeeCondition");

        // Target of every alias that names Contract.NoAction. Several of those aliases appear
        // earlier in the method, before this registration exists.
        ContextRegistrations
            .RegisterNamed<Dalnetix.StateMachine.EmptyAction>(ctx, "Contract.NoAction").AsPrototype();

        // Only ChangeType_Condition refers to this condition in this method.
        ContextRegistrations
            .RegisterNamed<Dalnetix.StateMachine.TrueCondition>(ctx, "Contract.NoCondition").AsPrototype();

        // Of the nine screen actions, only Edit and EditAttachments run ContractSwitchStateAction.
        // The other seven forward to Contract.NoAction.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "WinClient.Contracts.Edit_Action")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractSwitchStateAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "WinClient.Contracts.View_Action")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "WinClient.Contracts.PrintPDF_Action")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "WinClient.Contracts.EditAttachments_Action")
                .ToRegistered<Welvolor.StateMachine.IAction>("ContractSwitchStateAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "WinClient.Contracts.ChangeType_Action")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "WinClient.Contracts.Print_Action")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "WinClient.Contracts.ViewNotes_Action")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "WinClient.Contracts.EditNotes_Action")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "WinClient.Contracts.ShiftState_Action")
                .ToRegistered<Welvolor.StateMachine.IAction>("Contract.NoAction");

        // Wraps a one-element list holding a reference to IsNewCondition, which is resolved by
        // name from the context. The result is the name the reader's NotNewCondition property
        // carries.
        ContextRegistrations
            .RegisterNamed<Welvolor.StateMachine.NotCondition>(ctx, "NotNewConditionContract").AsPrototype()
                .BindProperty(x => x.Conditions).ToList(Def.Reference<Welvolor.StateMachine.ICondition>("IsNewCondition"));

        // The role name is a fixed string passed to the condition along with the security service.
        ContextRegistrations
            .RegisterNamed<Dalnetix.StateMachine.CanEditCondition>(ctx, "CanEditContractCondition").AsPrototype()
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.EditRoleName).ToValue("WinClient.Contract.Edit");

        // Combines the two conditions registered just above, in this list order. Its name is what
        // the reader's NotNewConditionEdit property carries, so both strings must stay identical.
        ContextRegistrations
            .RegisterNamed<Welvolor.StateMachine.CompositeCondition>(ctx, $"NotNewConditionEditContract").AsPrototype()
                .BindProperty(x => x.Conditions).ToList(Def.Reference<Welvolor.StateMachine.ICondition>("NotNewConditionContract"), Def.Reference<Welvolor.StateMachine.ICondition>("CanEditContractCondition"));


        #region Afp
        // The alias targets the default, type-keyed registration of AfpCommissionCalcAction rather
        // than a chosen name. It therefore stays valid only while the RegisterDefault call below
        // uses the same type.
        ContextRegistrations
            .RegisterNamedAlias<Welvolor.StateMachine.IAction>(ctx, "STATEMACHINE_CONTRACTS_AFP_CALC_COMM")
                .ToRegisteredDefault<Dalnetix.Contract.StateMachine.AfpCommissionCalcAction>();
        // Dependencies are passed by constructor position, indices 0 to 5. Their order must match
        // the constructor's parameter order, and reordering that constructor requires renumbering
        // these bindings.
        ContextRegistrations
            .RegisterDefault<Dalnetix.Contract.StateMachine.AfpCommissionCalcAction>(ctx).AsPrototype()
                .BindConstructorArg<Dalnetix.Contract.Dao.Contract.IContractDao>(0).ToRegistered("ContractDao")
                .BindConstructorArg<Dalnetix.Contract.Dao.Contract.ICoValueDao>(1).ToRegistered("CoValueDao")
                .BindConstructorArg<Dalnetix.Contract.Dao.Contract.IContractCommissionDao>(2).ToRegistered("ContractCommissionDao")
                .BindConstructorArg<Dalnetix.Security.Service.Contract.ISecurityService>(3).ToRegistered("SecurityService")
                .BindConstructorArg<Dalnetix.OrgStructure.Service.Contract.IManageOrgStructureService>(4).ToRegistered("ManageOrgStructureService")
                .BindConstructorArg<Dalnetix.Core.Dao.IHibernateDaoSupportImpl>(5).ToRegistered("HibernateDaoSupportImpl");
        #endregion
    }

    /// <summary>The SYTEVIA export steps (XML and PDF) take the same services.</summary>
    private static void RegisterSyteviaExport<T>(AbstractApplicationContext ctx, string name) where T : SyteviaExportAction
    {
        // Each call makes an independent prototype registration under the given name. The
        // constraint on T lets the same property bindings apply to any subclass of
        // SyteviaExportAction.
        ContextRegistrations
            .RegisterNamed<T>(ctx, name).AsPrototype()
                .BindProperty(x => x.SYTEVIAContractService).ToRegistered("SYTEVIAContractService")
                .BindProperty(x => x.SyteviaSettingsProvider).ToRegistered("SyteviaSettingsProvider")
                .BindProperty(x => x.ValidationTranslationSettingsProvider).ToRegistered("ValidationTranslationSettingsProvider")
                .BindProperty(x => x.ContractService).ToRegistered("ContractService")
                .BindProperty(x => x.PrintTemplateSettingsProvider).ToRegistered("PrintTemplateSettingsProvider")
                .BindProperty(x => x.SQLRunnerDao).ToRegistered("SQLRunnerDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao");
    }
    #endregion
}
