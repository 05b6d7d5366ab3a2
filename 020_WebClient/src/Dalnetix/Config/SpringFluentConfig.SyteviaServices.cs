/*
 * Wires the SYTEVIA module's services into a Spring.NET application context. Each object is
 * registered under a string name, and its properties are set either to another registration looked
 * up by that name or to a literal value. The contract and notification services sit on DAO and
 * service names. The settings provider and the validation provider both read module settings
 * through the same DAO and cache. Validation is layered: the service asks a named resolver, which
 * reads an adapter, which turns the provider's XML string, stored or default, into rule
 * definitions.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.SYTEVIA.Service;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Notifications;
using Dalnetix.SYTEVIA.Service.Settings;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Validation.Service;
using Spring.Context;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Cache.Service;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Common.Business.Settings;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using Dalnetix.OrgStructure.Service.Contract;

namespace Dalnetix.Config
{
    public static partial class SpringFluentConfig
    {
        /// <summary>
        /// Adds every registration to the context passed in as ctx and returns nothing. Each
        /// ToRegistered call names an object, so many properties depend on names not registered in
        /// this method, such as "SecurityService", "ModuleSettingDao", "SettingsCache" and
        /// "HibernateDaoSupportImpl". Those names must exist in ctx with a compatible type, or the
        /// dependent property cannot be resolved. Type mismatches between a bound interface and the
        /// object under a name surface only at runtime, not at compile time.
        /// </summary>
        public static void Init_services_sytevia(IConfigurableApplicationContext ctx)
        {
            // The generic argument on BindProperty fixes the property type the named reference
            // must satisfy. For example, the object under "TemplateStoreDao" has to implement
            // ITemplateStoreDao. ContractTemplate is the only literal here: ToValue injects the
            // string "CONTRACT_EXPORT_TEMPLATE" as written, and no object lookup happens. Any code
            // or data matching on that text will break silently if it is edited. The remaining
            // five properties are references, and each uses a name identical to its interface
            // minus the leading "I", except AnnouncementService and SecurityService, whose names
            // follow the same pattern anyway.
            ContextRegistrations.RegisterNamed<SYTEVIANotificationService>(ctx, "SYTEVIANotificationService")
                .BindProperty<IAnnouncementService>(x => x.AnnouncementService).ToRegistered("AnnouncementService")
                .BindProperty<ISecurityService>(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty<ITemplateStoreDao>(x => x.TemplateStoreDao).ToRegistered("TemplateStoreDao")
                .BindProperty(x => x.ContractTemplate).ToValue("CONTRACT_EXPORT_TEMPLATE")
                .BindProperty<IUserAttachmentDao>(x => x.UserAttachmentDao).ToRegistered("UserAttachmentDao")
                .BindProperty<IBinaryDataDao>(x => x.BinaryDataDao).ToRegistered("BinaryDataDao");

            // Two ICacheService properties are bound to different registrations: CacheService and
            // UserCacheService. Swapping them would give the service the wrong cache with no type
            // error. SyteviaSettingsProvider is bound as the concrete class rather than an interface,
            // so it must stay registered under that exact type and name.
            ContextRegistrations.RegisterNamed<SYTEVIAContractService>(ctx, "SYTEVIAContractService")
                .BindProperty<ISecurityService>(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty<IContractService>(x => x.ContractService).ToRegistered("ContractService")
                .BindProperty<IPersonSearchService>(x => x.PersonSearchService).ToRegistered("PersonSearchService")
                .BindProperty<IManageContactDetailService>(x => x.ContactDetailService).ToRegistered("ManageContactDetailService")
                .BindProperty<IManageOrgStructureService>(x => x.OrgStructureService).ToRegistered("ManageOrgStructureService")
                .BindProperty<ICacheService>(x => x.CacheService).ToRegistered("CacheService")
                .BindProperty<IHibernateDaoSupportImpl>(x => x.Dao).ToRegistered("HibernateDaoSupportImpl")
                .BindProperty<IContractDao>(x => x.ContractDao).ToRegistered("ContractDao")
                .BindProperty<ICoValueDao>(x => x.CoValueDao).ToRegistered("CoValueDao")
                .BindProperty<ISQLRunnerDao>(x => x.SqlRunner).ToRegistered("SQLRunnerDao")
                .BindProperty<SyteviaSettingsProvider>(x => x.SyteviaSettingsProvider).ToRegistered("SyteviaSettingsProvider")
                .BindProperty<IDramerexTypeDao>(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
                .BindProperty<IContractNoteDao>(x => x.ContractNoteDao).ToRegistered("ContractNoteDao")
                .BindProperty<ICacheService>(x => x.UserCacheService).ToRegistered("UserCacheService")
                .BindProperty<IPrintTemplateDao>(x => x.PrintTemplateDao).ToRegistered("PrintTemplateDao")
                .BindProperty<IWorkplaceDao>(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
                .BindProperty<IUserDao>(x => x.UserDao).ToRegistered("UserDao")
                .BindProperty<ICostCenterDao>(x => x.CostCenterDao).ToRegistered("CostCenterDao");

            // Registered under "SYTEVIAPasswordResetEmailAction", not its type name, so any lookup
            // must use that prefixed string. Notification is typed with the fully qualified
            // Welvolor.Notification.INotification because that namespace is not imported here.
            // EventName receives the literal "PASSWORD_RESET_EMAIL" through ToValue, so it is not
            // checked against any list of events at compile time. SyteviaSettingsProvider is bound
            // without a generic argument, so the expected type is taken from the property itself,
            // and the object registered as "SyteviaSettingsProvider" further down must match it.
            ContextRegistrations.RegisterNamed<PasswordResetEmailAction>(ctx, "SYTEVIAPasswordResetEmailAction")
                .BindProperty<Welvolor.Notification.INotification>(x => x.Notification).ToRegistered("Notification")
                .BindProperty(x => x.EventName).ToValue("PASSWORD_RESET_EMAIL")
                .BindProperty(x => x.SyteviaSettingsProvider).ToRegistered("SyteviaSettingsProvider");

            // This instance and SyteviaValidationProvider share "SettingsCache" and
            // "ModuleSettingDao". Settings values therefore come through one cache for both.
            // SyteviaSettingsProvider is referenced by name from SYTEVIAContractService and
            // SYTEVIAPasswordResetEmailAction, so its registration name must not change.
            ContextRegistrations.RegisterNamed<SyteviaSettingsProvider>(ctx, "SyteviaSettingsProvider")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");


            // Depends on "SYTEVIAContractService" by name. The type and registration name both read
            // "Startegy" and must be used exactly as written wherever this object is referenced.
            ContextRegistrations.RegisterNamed<SyteviaDataLoadStartegy>(ctx, "SyteviaDataLoadStartegy")
                .BindProperty<IPersonDao>(x => x.PersonDao).ToRegistered("PersonDao")
                .BindProperty<IContractService>(x => x.ContractService).ToRegistered("ContractService")
                .BindProperty<IJOIContractService>(x => x.SYTEVIAContractService).ToRegistered("SYTEVIAContractService")
                .BindProperty<ISQLRunnerDao>(x => x.SqlRunner).ToRegistered("SQLRunnerDao");


            // The rule set is not read directly. It goes through the chain SyteviaValidationService →
            // SyteviaDependencyResolver → SyteviaValidationSettingsResourceAdapter →
            // SyteviaValidationProvider. Every link is matched by its registered name string, so all
            // four names must stay in step.
            ContextRegistrations.RegisterNamed<ValidationService>(ctx, "SyteviaValidationService")
                .BindProperty<IResolver>(x => x.Resolver).ToRegistered("SyteviaDependencyResolver");

            // Default validation rules, stored as the module setting under the key "VALIDATION"
            // and editable in settings. Object references inside this XML
            // ("HibernateDaoSupportImpl", "SYTEVIAContractService") are resolved by name, so renaming
            // either registration breaks these rules without any compile error. A condition passes
            // when its test is true; its message is raised only when the test fails. The "warning"
            // provider lets the user confirm and continue, while "validationSummary" lists the
            // message as a validation error. Each v:param value is the key a rule is reported
            // under. The amount checks first require exactly 6–16 or 8–16 digits, because 500 000
            // has six digits and 10 000 000 has eight. The 16-digit cap keeps the number within
            // the range of long.Parse, which can hold up to 19 digits.
            ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "SyteviaValidationProvider")
               .BindProperty(x => x.SettingsKey).ToValue("VALIDATION")
               .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
               .BindProperty(x => x.DefaultSettings).ToValue(
                        @"<objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
  <v:group id=""TelsaVio.Core.Values.InstitutionVO"">
    <v:required id=""dummyInstitution"" test=""Id"" />
  </v:group>
  <v:group id=""TelsaVio.Core.Objects.Finance.Contract.ContractBO"">
    <v:validator id=""duplicit"" type=""Dalnetix.SYTEVIA.Service.Validation.CoValueValidatorWrapper, Dalnetix.SYTEVIA.Service"" test=""#this"" when=""Data.ContractData.Values.Type.TypeKey in {'BASIC_SMLOUVA', 'TRADING_SMLOUVA', 'GOLD_SMLOUVA', 'SYTEVIA_BASIC_INDIVIDUAL', 'SYTEVIA_TRADING_INDIVIDUAL'} and StateShiftParameter == 'DUPLICIT'"">
      <v:property name=""CoFieldKey"" value=""CF_M_CSP"" />
      <v:property name=""Validator"">
        <object type=""Dalnetix.SYTEVIA.Service.Validation.UniquePaperNumberValidator, Dalnetix.SYTEVIA.Service"">
          <property name=""Dao"" ref=""HibernateDaoSupportImpl"" />
        </object>
      </v:property>
      <v:message id=""Již existuje investiční smlouva se stejným papírovým číslem"" providers=""validationSummary"">
        <v:param value=""'sytevia_duplicit'"" />
      </v:message>
    </v:validator>
    <v:validator id=""zastupce"" type=""Dalnetix.SYTEVIA.Service.Validation.CoValueValidatorWrapper, Dalnetix.SYTEVIA.Service"" test=""#this"" when=""Data.ContractData.Values.Type.TypeKey in {'BASIC_SMLOUVA', 'TRADING_SMLOUVA', 'GOLD_SMLOUVA', 'SYTEVIA_BASIC_INDIVIDUAL', 'SYTEVIA_TRADING_INDIVIDUAL'} and (StateShiftParameter == 'ODESLAT_SMLOUVU' or StateShiftParameter == 'ODESLAT_ORGANIZACNI_SMLOUVU')"">
      <v:property name=""CoFieldKey"" value=""CF_EX_OZ"" />
      <v:property name=""Validator"">
        <object type=""Dalnetix.SYTEVIA.Service.Validation.IsSalesmanValidator, Dalnetix.SYTEVIA.Service"">
          <property name=""Dao"" ref=""HibernateDaoSupportImpl"" />
        </object>
      </v:property>
      <v:message id=""Obchodní zástupce nemá aktivní smlouvu o obchodním zastoupení"" providers=""validationSummary"">
        <v:param value=""'sytevia_zastupce'"" />
      </v:message>
    </v:validator>
    <v:validator id=""trading_vyber"" type=""Dalnetix.SYTEVIA.Service.Validation.SyteviaRemainingValueValidator, Dalnetix.SYTEVIA.Service"" test=""#this"" when=""Data.ContractData.Values.Type.TypeKey == 'TRADING_VYBER' and StateShiftParameter == 'PRIJMOUT_ZADOSTV'"">
      <v:property name=""MinimalValue"" value=""500000"" />
      <v:property name=""SyteviaContractService"" ref=""SYTEVIAContractService"" />
      <v:message id=""Po výběru bude stav účtu nižší, než jsou podmínky smlouvy, prosím informujte klienta. Chcete výběr provést?"" providers=""warning"">
        <v:param value=""'sytevia_trading_vyber'"" />
      </v:message>
    </v:validator>
    <v:validator id=""gold_vyber"" type=""Dalnetix.SYTEVIA.Service.Validation.SyteviaRemainingValueValidator, Dalnetix.SYTEVIA.Service"" test=""#this"" when=""Data.ContractData.Values.Type.TypeKey == 'GOLD_VYBER' and StateShiftParameter == 'PRIJMOUT_ZADOSTV'"">
      <v:property name=""MinimalValue"" value=""10000000"" />
      <v:property name=""SyteviaContractService"" ref=""SYTEVIAContractService"" />
      <v:message id=""Po výběru bude stav účtu nižší, než jsou podmínky smlouvy, prosím informujte klienta. Chcete výběr provést?"" providers=""warning"">
        <v:param value=""'sytevia_gold_vyber'"" />
      </v:message>
    </v:validator>
    <v:group when=""StateShiftParameter == 'ODESLAT_SMLOUVU'"">
      <v:condition id=""trading_smlouva"" test=""CustomFields.^{COField.Key == 'CF_M_CASTKA'}.Value matches '^\d{6,16}$' and long.Parse(CustomFields.^{COField.Key == 'CF_M_CASTKA'}.Value) &gt;= 500000"" when=""Data.ContractData.Values.Type.TypeKey == 'TRADING_SMLOUVA'"">
        <v:message id=""Nově zakládaná smlouva musí mít částku minimálně 500 000 Kč. Chcete ji i přesto založit?"" providers=""warning"">
          <v:param value=""'sytevia_trading_smlouva'"" />
        </v:message>
      </v:condition>
      <v:condition id=""gold_smlouva"" test=""CustomFields.^{COField.Key == 'CF_M_CASTKA'}.Value matches '^\d{8,16}$' and long.Parse(CustomFields.^{COField.Key == 'CF_M_CASTKA'}.Value) &gt;= 10000000"" when=""Data.ContractData.Values.Type.TypeKey == 'GOLD_SMLOUVA'"">
        <v:message id=""Nově zakládaná smlouva musí mít částku minimálně 10 000 000 Kč. Chcete ji i přesto založit?"" providers=""warning"">
          <v:param value=""'sytevia_gold_smlouva'"" />
        </v:message>
      </v:condition>
      <v:group when=""Data.ContractData.Values.Type.TypeKey in {'BASIC_SMLOUVA', 'TRADING_SMLOUVA', 'GOLD_SMLOUVA', 'SYTEVIA_BASIC_INDIVIDUAL', 'SYTEVIA_TRADING_INDIVIDUAL'}"">
        <v:condition test=""CustomFields.^{COField.Key == 'CF_B_ZIS'}.Value == 'znám podstatu služby investiční poradenství'"">
          <v:message id=""Na základě vyplněných parametrů investičního dotazníku je doporučeno klienta odmítnout."" providers=""warning"">
            <v:param value=""'sytevia_odmitnout'"" />
          </v:message>
        </v:condition>
        <v:group when=""Data.ContractData.Values.Type.TypeKey in {'TRADING_SMLOUVA', 'GOLD_SMLOUVA'}"">
          <v:condition test=""CustomFields.^{COField.Key == 'CF_B_TVRFMN'}.Value != 'dočasná ztráta až 10 % investice'"">
            <v:message id=""Na základě vyplněných parametrů investičního dotazníku je doporučeno klienta odmítnout."" providers=""warning"">
              <v:param value=""'sytevia_odmitnout'"" />
            </v:message>
          </v:condition>
          <v:condition test=""CustomFields.^{COField.Key == 'CF_B_PVRO'}.Value != 'průměrný roční výnos na úrovni dvojnásobku inflace s možností  částečné ztráty' and CustomFields.^{COField.Key == 'CF_B_PVRO'}.Value != '100% návratnost jistiny, minimální nebo i garantovaný výnos a nulové riziko ztráty jistiny'"">
            <v:message id=""Na základě vyplněných parametrů investičního dotazníku je doporučeno klienta odmítnout."" providers=""warning"">
              <v:param value=""'sytevia_odmitnout'"" />
            </v:message>
          </v:condition>
          <v:condition test=""CustomFields.^{COField.Key == 'CF_B_IPJPMMVN'}.Value != 'veškeré úspory nebo jejich podstatnou část'"">
            <v:message id=""Na základě vyplněných parametrů investičního dotazníku je doporučeno klienta odmítnout."" providers=""warning"">
              <v:param value=""'sytevia_odmitnout'"" />
            </v:message>
          </v:condition>
        </v:group>
      </v:group>
    </v:group>
    <v:group when=""StateShiftParameter == 'AKTIVNI'"">
      <v:validator id=""dnesek"" type=""Dalnetix.SYTEVIA.Service.Validation.CoValueValidatorWrapper, Dalnetix.SYTEVIA.Service"" test=""#this"">
        <v:property name=""CoFieldKey"" value=""CF_M_DAY"" />
        <v:property name=""Validator"">
          <object type=""Dalnetix.SYTEVIA.Service.Validation.NotOlderThanTodayValidator, Dalnetix.SYTEVIA.Service"" />
        </v:property>
        <v:message id=""Datum smlouvy určený pro reporting je starší než dnešní den. Toto datum ovlivňuje výroční provize. Pokud chcete nastavit smlouvu s tímto datem, klikněte Ano, pokud si přejete datum upravit, klikněte Ne."" providers=""warning"">
          <v:param value=""'sytevia_dnesek'"" />
        </v:message>
      </v:validator>
      <v:validator id=""puvodni"" type=""Dalnetix.SYTEVIA.Service.Validation.CoValueValidatorWrapper, Dalnetix.SYTEVIA.Service"" test=""#this"" when=""Data.ContractData.Values.Type.TypeKey in {'TRADING_NAVYSENI','GOLD_NAVYSENI','TRADING_VYBER','GOLD_VYBER'}"">
        <v:property name=""CoFieldKey"" value=""CF_M_DAY"" />
        <v:property name=""Validator"">
          <object type=""Dalnetix.SYTEVIA.Service.Validation.NotOlderThanParentValidator, Dalnetix.SYTEVIA.Service"">
            <property name=""Dao"" ref=""HibernateDaoSupportImpl"" />
          </object>
        </v:property>
        <v:message id=""Datum smlouvy určený pro reporting je starší než datum na investiční smlouvě. Toto datum ovlivňuje výroční provize. Pokud chcete nastavit smlouvu s tímto datem, klikněte Ano, pokud si přejete datum upravit, klikněte Ne."" providers=""warning"">
          <v:param value=""'sytevia_puvodni'"" />
        </v:message>
      </v:validator>

      <v:validator id=""basic_day_after_anniversary"" type=""Dalnetix.SYTEVIA.Service.Validation.CoValueValidatorWrapper, Dalnetix.SYTEVIA.Service"" test=""#this"" when=""Data.ContractData.Values.Type.TypeKey in {'BASIC_NAVYSENI', 'BASIC_VYBER'}"">
        <v:property name=""CoFieldKey"" value=""CF_M_DAY"" />
        <v:property name=""Validator"">
          <object type=""Dalnetix.SYTEVIA.Service.Validation.DayAfterLastAnniversaryValidator, Dalnetix.SYTEVIA.Service"">
            <property name=""Dao"" ref=""HibernateDaoSupportImpl"" />
          </object>
        </v:property>
        <v:message id=""Datum smlouvy určený pro reporting není den po posledním výročí investiční smlouvy. Toto datum ovlivňuje výroční provize. Pokud chcete nastavit smlouvu s tímto datem, klikněte Ano, pokud si přejete datum upravit, klikněte Ne."" providers=""warning"">
          <v:param value=""'sytevia_basic_day_after_anniversary'"" />
        </v:message>
      </v:validator>

    </v:group>
    <v:condition id=""TransitionRestriction_1"" test=""Data.ContractData.Values.Type.TypeKey in {'BASIC_SMLOUVA','GOLD_SMLOUVA','TRADING_SMLOUVA', 'SYTEVIA_BASIC_INDIVIDUAL', 'SYTEVIA_TRADING_INDIVIDUAL'}"" when=""StateShiftParameter == 'ODESLAT_SMLOUVU' or StateShiftParameter == 'ODESLAT_ORGANIZACNI_SMLOUVU'"">
      <v:message id=""Toto tlačítko je povoleno jenom pro smlouvy typu BASIC Investiční smlouva, GOLD Investiční smlouva, TRADING Plus Investiční smlouva, SYTEVIA BASIC Individuální investor, SYTEVIA TRADING Individuální investor"" providers=""validationSummary"">
        <v:param value=""'TransitionRestriction_1'"" />
      </v:message>
    </v:condition>
    <v:condition id=""TransitionRestriction_2"" test=""Data.ContractData.Values.Type.TypeKey in {'BASIC_NAVYSENI','GOLD_NAVYSENI','TRADING_NAVYSENI'}"" when=""StateShiftParameter == 'PRIJMOUT_ZADOSTN'"">
      <v:message id=""Toto tlačítko je povoleno jenom pro smlouvy typu BASIC navýšení výročí, GOLD navýšení, TRADING Plus navýšení"" providers=""validationSummary"">
        <v:param value=""'TransitionRestriction_2'"" />
      </v:message>
    </v:condition>
    <v:condition id=""TransitionRestriction_3"" test=""Data.ContractData.Values.Type.TypeKey in {'BASIC_VYBER','GOLD_VYBER','TRADING_VYBER'}"" when=""StateShiftParameter == 'PRIJMOUT_ZADOSTV'"">
      <v:message id=""Toto tlačítko je povoleno jenom pro smlouvy typu BASIC výběr, GOLD výběr, TRADING Plus výběr"" providers=""validationSummary"">
        <v:param value=""'TransitionRestriction_3'"" />
      </v:message>
    </v:condition>
    <v:condition id=""TransitionRestriction_4"" test=""Data.ContractData.Values.Type.TypeKey.StartsWith('INT_')"" when=""StateShiftParameter == 'ZAPLATIT_INTERNI_FAKTURU'"">
      <v:message id=""Toto tlačítko je povoleno jenom pro smlouvy typu Interní"" providers=""validationSummary"">
        <v:param value=""'TransitionRestriction_4'"" />
      </v:message>
    </v:condition>
    <v:condition id=""TransitionRestriction_5"" test=""Data.ContractData.Values.Type.TypeKey in {'BASIC_STAV','TRADING_STAV','GOLD_STAV'}"" when=""StateShiftParameter == 'IMPORTOVAT'"">
      <v:message id=""Toto tlačítko je povoleno jenom pro smlouvy typu BASIC stav účtu, GOLD stav účtu, TRADING Plus stav účtu"" providers=""validationSummary"">
        <v:param value=""'TransitionRestriction_5'"" />
      </v:message>
    </v:condition>
    <v:condition id=""TransitionRestriction_6"" test=""Data.ContractData.Values.Type.TypeKey in {'EXT_SMLOUVA'}"" when=""StateShiftParameter == 'OZ_PODEPSANA'"">
      <v:message id=""Toto tlačítko je povoleno jenom pro smlouvy typu Smlouva o obchodním zastoupení"" providers=""validationSummary"">
        <v:param value=""'TransitionRestriction_6'"" />
      </v:message>
    </v:condition>
  </v:group>
</objects>")
               .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            // Exposes the string held by SyteviaValidationProvider as a configuration resource, so the
            // resolver can load the validation XML the same way it would load a file.
            ContextRegistrations.RegisterNamed<ModuleSettingsResourceAdapter>(ctx, "SyteviaValidationSettingsResourceAdapter")
                .BindProperty<BaseSettingsProvider<string>>(x => x.Settings).ToRegistered("SyteviaValidationProvider");
            // The Name value must equal the registration name "SyteviaDependencyResolver" that
            // SyteviaValidationService binds to. Its only provider is the settings adapter, so
            // validation definitions come only from the VALIDATION setting or its default.
            ContextRegistrations.RegisterNamed<Resolver>(ctx, "SyteviaDependencyResolver")
                .BindProperty(x => x.Name).ToValue("SyteviaDependencyResolver")
                .BindProperty(x => x.Providers).ToList(Def.Reference<IConfigurationAdapter>("SyteviaValidationSettingsResourceAdapter"));

        }
    }
}
