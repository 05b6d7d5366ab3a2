/*
 * Registers the application's service objects, settings providers and their default settings in a
 * Spring.NET application context, each under a string name, using the fluent registration API.
 * Each registration sets properties or constructor arguments either to literal values or, through
 * ToRegistered, to other objects by registration name, so these strings make up the dependency
 * graph. Search services feed ManageContactDetailService, which feeds SearchDistanceService
 * together with a geocoder. The enumeration tables get their data through adapters backed by
 * ProductSearchService. Most settings providers pair a settings key with ModuleSettingDao, a cache
 * and sometimes a default settings object, and two of them carry whole Spring XML object
 * definitions as their default text.
 */
using System;
using System.Linq.Expressions;
using PRIVONOR.Configuration;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Common.Service.FileStorage;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Notification;
using Dalnetix.Product.Service;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Security.Service;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Security.Service.Settings;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.TerritoryManagement.Settings;
using Dalnetix.Validation.Service.Contract;
using Microsoft.Extensions.Configuration;
using Spring.Context;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// The caller must pass the context that holds the DAOs, SecurityService, CacheService,
        /// SettingsCache, NoCacheService and the other names given to ToRegistered below that this
        /// method does not register. Wiring is by exact name, so a misspelled or renamed
        /// registration breaks every object that points at it. References are resolved by name
        /// rather than by call order, so an object here can name one registered further down, as
        /// SearchDistanceService does with InstitutionSearchService.
        /// </summary>
        public static void Init_services(AbstractApplicationContext ctx)
        {
            // Property names and registration names do not always match: UPService takes
            // UniversalProfilesService and DFService takes MaintainDynamicValuesService. To trace
            // a dependency, search for the quoted string, not the property. LinkedPatientProvider
            // is registered later in this method. ManageContactDetailService and
            // SearchDistanceService both refer to this object as PersonSearchService, so renaming
            // it means changing both of those strings too.
            ContextRegistrations.RegisterNamed<PersonSearchService>(ctx, "PersonSearchService")
               .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
               .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
               .BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
               .BindProperty(x => x.ContactHourDao).ToRegistered("ContactHourDao")
               .BindProperty(x => x.UserDao).ToRegistered("UserDao")
               .BindProperty(x => x.UPService).ToRegistered("UniversalProfilesService")
               .BindProperty(x => x.LinkedPatientProvider).ToRegistered("LinkedPatientProvider")
               .BindProperty(x => x.ValidationService).ToRegistered("ValidationService")
               .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService")
               .BindProperty(x => x.SearchSettingsProvider).ToRegistered("SearchSettingsProvider")
               ;

            // This service has twenty-three dependencies, the most of any registration in this
            // method. It depends on PersonSearchService, LinkedTargetProvider and
            // UniversalProfilesService, all registered here. Its Resolver property receives
            // FileDependencyResolver, which leads through FileResourceAdapter to the
            // FILESERVICE_SETTINGS text. MessageBusManager is wired to the name BusManager, and
            // MaintainDynamicValuesService keeps the same name as its property.
            // SearchDistanceService refers back to this object, so the two form a chain from
            // search to contact details to distance.
            ContextRegistrations.RegisterNamed<ManageContactDetailService>(ctx, "ManageContactDetailService")

               .BindProperty(x => x.ContactHourDao).ToRegistered("ContactHourDao")
               .BindProperty(x => x.AddressDao).ToRegistered("AddressDao")
               .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
               .BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao")
               .BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
               .BindProperty(x => x.CatchmentPharmacyDao).ToRegistered("CatchmentPharmacyDao")
               .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
               .BindProperty(x => x.MaintainDynamicValuesService).ToRegistered("MaintainDynamicValuesService")
               .BindProperty(x => x.UniversalProfilesService).ToRegistered("UniversalProfilesService")
               .BindProperty(x => x.ValidationService).ToRegistered("ValidationService")
               .BindProperty(x => x.PersonSearchService).ToRegistered("PersonSearchService")
               .BindProperty(x => x.InstitutionUnitDao).ToRegistered("InstitutionUnitDao")
               .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
               .BindProperty(x => x.TargetGroupSettings).ToRegistered("TargetGroupSettings")
                .BindProperty(x => x.PeriodDao).ToRegistered("PeriodDao")
               .BindProperty(x => x.MessageBusManager).ToRegistered("BusManager")
               .BindProperty(x => x.LinkedTargetProvider).ToRegistered("LinkedTargetProvider")
               .BindProperty(x => x.CacheService).ToRegistered("CacheService")
               .BindProperty(x => x.CitizenshipDao).ToRegistered("CitizenshipDao")
               .BindProperty(x => x.GeoUnitTreeDao).ToRegistered("GeoUnitTreeDao")
               .BindProperty(x => x.Resolver).ToRegistered("FileDependencyResolver")
               .BindProperty(x => x.DfItemDao).ToRegistered("DfItemDao")
               .BindProperty(x => x.DfValueDao).ToRegistered("DfValueDao");

            // Five GoogleGeocodingService objects follow, differing only in registration name and
            // in the configuration key read for Country. GetValue<string>(key, default) from
            // Microsoft.Extensions.Configuration returns the default when the key is absent. For
            // example, with no Geocoding:CZ:Country entry, Country becomes "CZ", and with the
            // entry set to "DE" it becomes "DE". The value is read once while Init_services runs,
            // so a configuration change made afterwards does not reach these objects. The URL
            // template has two format slots, {0} and {1}.
            ContextRegistrations.RegisterNamed<GoogleGeocodingService>(ctx, "GoogleGeocodingServiceCZ")
                .BindProperty(x => x.ApiKey).ToValue("YOUR_GOOGLE_MAPS_API_KEY")
                .BindProperty(x => x.MapServiceUrlTemplate).ToValue("https://maps.googleapis.com/maps/api/geocode/xml?address={0}&key={1}")
                .BindProperty(x => x.Country).ToValue(AppConfiguration.Configuration.GetValue<string>("Geocoding:CZ:Country", "CZ"));

            // Same shape as the CZ registration, but it reads Geocoding:SK:Country and falls back
            // to "SK".
            ContextRegistrations.RegisterNamed<GoogleGeocodingService>(ctx, "GoogleGeocodingServiceSK")
                .BindProperty(x => x.ApiKey).ToValue("YOUR_GOOGLE_MAPS_API_KEY")
                .BindProperty(x => x.MapServiceUrlTemplate).ToValue("https://maps.googleapis.com/maps/api/geocode/xml?address={0}&key={1}")
                .BindProperty(x => x.Country).ToValue(AppConfiguration.Configuration.GetValue<string>("Geocoding:SK:Country", "SK"));

            // Same shape again, reading Geocoding:PL:Country with "PL" as the fallback.
            ContextRegistrations.RegisterNamed<GoogleGeocodingService>(ctx, "GoogleGeocodingServicePL")
                .BindProperty(x => x.ApiKey).ToValue("YOUR_GOOGLE_MAPS_API_KEY")
                .BindProperty(x => x.MapServiceUrlTemplate).ToValue("https://maps.googleapis.com/maps/api/geocode/xml?address={0}&key={1}")
                .BindProperty(x => x.Country).ToValue(AppConfiguration.Configuration.GetValue<string>("Geocoding:PL:Country", "PL"));

            // This fallback is "UAE", three letters, unlike the two-letter defaults of the other
            // country registrations.
            ContextRegistrations.RegisterNamed<GoogleGeocodingService>(ctx, "GoogleGeocodingServiceUAE")
                .BindProperty(x => x.ApiKey).ToValue("YOUR_GOOGLE_MAPS_API_KEY")
                .BindProperty(x => x.MapServiceUrlTemplate).ToValue("https://maps.googleapis.com/maps/api/geocode/xml?address={0}&key={1}")
                .BindProperty(x => x.Country).ToValue(AppConfiguration.Configuration.GetValue<string>("Geocoding:UAE:Country", "UAE"));

            // Of the five geocoders, this is the only one wired to another object in this method:
            // SearchDistanceService uses it. Its key sits under Geocoding:SearchDistance rather
            // than under a country section, so it can be set independently of the four
            // country-specific geocoders.
            ContextRegistrations.RegisterNamed<GoogleGeocodingService>(ctx, "GoogleGeocodingServiceSearchDistance")
                .BindProperty(x => x.ApiKey).ToValue("YOUR_GOOGLE_MAPS_API_KEY")
                .BindProperty(x => x.MapServiceUrlTemplate).ToValue("https://maps.googleapis.com/maps/api/geocode/xml?address={0}&key={1}")
                .BindProperty(x => x.Country).ToValue(AppConfiguration.Configuration.GetValue<string>("Geocoding:SearchDistance:Country", ""));

            // This geocoder gets only a URL template, with a single {0} slot and no key or country
            // property. Nothing in this method wires it to another object.
            ContextRegistrations.RegisterNamed<MapyCzGeocodingService>(ctx, "MapyCzGeocodingService")
                .BindProperty(x => x.MapServiceUrlTemplate).ToValue("https://api.mapy.cz/geocode?query={0}");

            // Combines person search, institution search and ManageContactDetailService with the
            // SearchDistance geocoder. Its property names are shorter than the registration names:
            // PersonSearch takes PersonSearchService and InstitutionSearch takes
            // InstitutionSearchService. The literal 15 is the only value here that is not a
            // reference.
            ContextRegistrations.RegisterNamed<SearchDistanceService>(ctx, "SearchDistanceService")
                .BindProperty(x => x.PersonSearch).ToRegistered("PersonSearchService")
                .BindProperty(x => x.InstitutionSearch).ToRegistered("InstitutionSearchService")
                .BindProperty(x => x.ManageContactDetailService).ToRegistered("ManageContactDetailService")
                .BindProperty(x => x.GeocodingService).ToRegistered("GoogleGeocodingServiceSearchDistance")
                .BindProperty(x => x.OnDemandResolveLimit).ToValue(15)
                ;

            // Only DAOs are wired here. Unlike the search services, MoneyService gets no
            // SecurityService or cache from this registration.
            ContextRegistrations.RegisterNamed<MoneyService>(ctx, "MoneyService")
                .BindProperty(x => x.AccountDao).ToRegistered("AccountDao")
                .BindProperty(x => x.AccountGeounitDao).ToRegistered("AccountGeounitDao")
                .BindProperty(x => x.ExchangeRateDao).ToRegistered("ExchangeRateDao")
                .BindProperty(x => x.CurrencyDao).ToRegistered("CurrencyDao")
                ;

            // PersonSearchService and ManageContactDetailService both take this object by the name
            // UniversalProfilesService. Its OrgStructService property is wired to
            // ManageOrgStructureService, the same object ProductSearchService receives.
            ContextRegistrations.RegisterNamed<UniversalProfilesService>(ctx, "UniversalProfilesService")
           .BindProperty(x => x.UpItemDao).ToRegistered("UpItemDao")
           .BindProperty(x => x.UserDao).ToRegistered("UserDao")
           .BindProperty(x => x.ProductDao).ToRegistered("ProductDao")
           .BindProperty(x => x.UpValueDao).ToRegistered("UpValueDao")
           .BindProperty(x => x.UpGroupDao).ToRegistered("UpGroupDao")
           .BindProperty(x => x.UpValueHistoryDao).ToRegistered("UpValueHistoryDao")
           .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
           .BindProperty(x => x.CacheService).ToRegistered("CacheService")
           .BindProperty(x => x.OrgStructService).ToRegistered("ManageOrgStructureService")
           .BindProperty(x => x.ValidationService).ToRegistered("ValidationService")
            ;

            // Besides the specific DAOs, Dao receives HibernateDaoSupportImpl, which
            // SalesDataService also receives. SearchDistanceService takes this object through its
            // InstitutionSearch property.
            ContextRegistrations.RegisterNamed<InstitutionSearchService>(ctx, "InstitutionSearchService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
                .BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao")
                .BindProperty(x => x.InstitutionUnitDao).ToRegistered("InstitutionUnitDao")
                .BindProperty(x => x.ContactHourDao).ToRegistered("ContactHourDao")
                .BindProperty(x => x.LinkUserRelDao).ToRegistered("LinkUserRelDao")
                .BindProperty(x => x.LinkBeitypeRelDao).ToRegistered("LinkBeitypeRelDao")
                .BindProperty(x => x.LinkOrgUnitRelDao).ToRegistered("LinkOrgUnitRelDao")
                .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
                .BindProperty(x => x.CatchmentPharmacyDao).ToRegistered("CatchmentPharmacyDao")
                .BindProperty(x => x.InstitutionChainDao).ToRegistered("InstitutionChainDao")
                .BindProperty(x => x.Dao).ToRegistered("HibernateDaoSupportImpl")
                .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService")
                .BindProperty(x => x.SearchSettingsProvider).ToRegistered("SearchSettingsProvider")
                .BindProperty(x => x.CacheService).ToRegistered("CacheService")
            ;

            // CacheInterval is the only literal among these properties. This service backs all
            // four enumeration-table adapters below, so if it cannot be created, none of those
            // adapters can be wired.
            ContextRegistrations.RegisterNamed<ProductSearchService>(ctx, "ProductSearchService")
               .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
               .BindProperty(x => x.ManageOrgStructureService).ToRegistered("ManageOrgStructureService")
               .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                .BindProperty(x => x.CacheInterval).ToValue(60)
               .BindProperty(x => x.BrandDao).ToRegistered("BrandDao")
               .BindProperty(x => x.ProductDao).ToRegistered("ProductDao")
               .BindProperty(x => x.ProductPriceDao).ToRegistered("ProductPriceDao")
               .BindProperty(x => x.ProductGroupDao).ToRegistered("ProductGroupDao")
               .BindProperty(x => x.MoleculeDao).ToRegistered("MoleculeDao")
               .BindProperty(x => x.ProductGroupSpecializationDao).ToRegistered("ProductGroupSpecializationDao")
               .BindProperty(x => x.ProductMoleculeDao).ToRegistered("ProductMoleculeDao")
               .BindProperty(x => x.ProductGroupItemDao).ToRegistered("ProductGroupItemDao")
               .BindProperty(x => x.PromotedProductGroupDao).ToRegistered("PromotedProductGroupDao")
               ;

            // Each of the four enumeration tables follows one pattern. The table type from the
            // Contract.ET namespace gets its DataAdapter by name and shares the
            // IEnumerationTableCache object. The matching adapter type from the Service.ET
            // namespace gets ProductSearchService. A table and its adapter are linked only by the
            // adapter's registration name.
            ContextRegistrations.RegisterNamed<Dalnetix.Product.Service.Contract.ET.Brands>(ctx, "Brands")
               .BindProperty(x => x.DataAdapter).ToRegistered("BrandsDataAdapter")
               .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
               ;

            // This is the only one of the four adapters that also receives IEnumerationTableCache,
            // the same object its table holds. The product, molecule and product-group adapters
            // get only ProductSearchService.
            ContextRegistrations.RegisterNamed<Dalnetix.Product.Service.ET.BrandsDataAdapter>(ctx, "BrandsDataAdapter")
               .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
               .BindProperty(x => x.ProductSearchService).ToRegistered("ProductSearchService")
            ;

            // The products table follows the same pattern, paired with ProductsDataAdapter.
            ContextRegistrations.RegisterNamed<Dalnetix.Product.Service.Contract.ET.Products>(ctx, "Products")
              .BindProperty(x => x.DataAdapter).ToRegistered("ProductsDataAdapter")
              .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
              ;

            ContextRegistrations.RegisterNamed<Dalnetix.Product.Service.ET.ProductsDataAdapter>(ctx, "ProductsDataAdapter")
             .BindProperty(x => x.ProductSearchService).ToRegistered("ProductSearchService")
          ;

            // The molecules table follows the same pattern, paired with MoleculesDataAdapter.
            ContextRegistrations.RegisterNamed<Dalnetix.Product.Service.Contract.ET.Molecules>(ctx, "Molecules")
              .BindProperty(x => x.DataAdapter).ToRegistered("MoleculesDataAdapter")
              .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
              ;

            ContextRegistrations.RegisterNamed<Dalnetix.Product.Service.ET.MoleculesDataAdapter>(ctx, "MoleculesDataAdapter")
             .BindProperty(x => x.ProductSearchService).ToRegistered("ProductSearchService")
          ;


            // The product groups table follows the same pattern, paired with
            // ProductGroupsDataAdapter.
            ContextRegistrations.RegisterNamed<Dalnetix.Product.Service.Contract.ET.ProductGroups>(ctx, "ProductGroups")
              .BindProperty(x => x.DataAdapter).ToRegistered("ProductGroupsDataAdapter")
              .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
              ;

            ContextRegistrations.RegisterNamed<Dalnetix.Product.Service.ET.ProductGroupsDataAdapter>(ctx, "ProductGroupsDataAdapter")
             .BindProperty(x => x.ProductSearchService).ToRegistered("ProductSearchService")
          ;

            // NoteAttachmentDao and BinaryDataDao are also wired into NoteBinaryDataStrategy
            // further down, so note search and that strategy share the same DAO objects.
            ContextRegistrations.RegisterNamed<NoteSearchService>(ctx, "NoteSearchService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.PersonNoteDao).ToRegistered("PersonNoteDao")
                .BindProperty(x => x.InstitutionNoteDao).ToRegistered("InstitutionNoteDao")
                .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
                .BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao")
                .BindProperty(x => x.UserDao).ToRegistered("UserDao")
                .BindProperty(x => x.NoteAttachmentDao).ToRegistered("NoteAttachmentDao")
                .BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao")
            ;

            // Alongside the sales DAO, Dao takes the shared HibernateDaoSupportImpl, and
            // TemplateStoreDao comes in through the Templates DAO contract.
            ContextRegistrations.RegisterNamed<SalesDataService>(ctx, "SalesDataService")
                .BindProperty(x => x.SalesDataDao).ToRegistered("SalesDataDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.TemplateStoreDao).ToRegistered("TemplateStoreDao")
                .BindProperty(x => x.Dao).ToRegistered("HibernateDaoSupportImpl");

            // FileRepositoryInfo resolves to the TempFileRepositoryInfo object registered near the
            // end of this method.
            ContextRegistrations.RegisterNamed<FileService>(ctx, "FileService")
                .BindProperty(x => x.FileRepositoryInfo).ToRegistered("FileRepositoryInfo")
                .BindProperty(x => x.PersonAttachmentDao).ToRegistered("PersonAttachmentDao")
                .BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao");

            // Name holds the same string as the registration name. Providers is a one-element list
            // built with Def.Reference<IConfigurationAdapter>, so the object named
            // FileResourceAdapter must be assignable to that interface. ManageContactDetailService
            // reaches the file-service settings through this chain: Resolver, then
            // FileResourceAdapter, then FileServiceSettings.
            ContextRegistrations.RegisterNamed<Resolver>(ctx, "FileDependencyResolver")
                .BindProperty(x => x.Name).ToValue("FileDependencyResolver")
                .BindProperty(x => x.Providers).ToList(Def.Reference<IConfigurationAdapter>("FileResourceAdapter"))
                ;

            // Wraps the FileServiceSettings provider. This adapter is the one provider listed in
            // FileDependencyResolver.
            ContextRegistrations.RegisterNamed<ModuleSettingsResourceAdapter>(ctx, "FileResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered("FileServiceSettings")
                ;

            // DefaultSettings is Spring XML text kept in a C# verbatim string, where each doubled
            // quote becomes one quote, so ""x"" yields "x". Editing it means keeping both the
            // doubling and the XML well-formed. It defines IFileManagerService and
            // StorageStrategy, both marked singleton. Its refs name objects such as
            // MimeTypeMapping, which is registered in this method, and BinaryDataDao. The stored
            // text for FILESERVICE_SETTINGS is read through ModuleSettingDao and held in
            // SettingsCache.
            ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "FileServiceSettings")
                .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
  <object id=""IFileManagerService"" type=""Dalnetix.Common.Service.SimpleFileManagerService, Dalnetix.Common.Service"" singleton=""true"" >
  <property name=""StorageStrategy"" ref=""StorageStrategy"" />
  <property name=""DefaultMimeType"" value=""application/octetstream"" />
  <property name=""MimeTypeMapping"" ref=""MimeTypeMapping"" />
  </object>
  <object id=""StorageStrategy"" type=""Dalnetix.Common.Service.FileStorage.ContactBinaryDataStrategy, Dalnetix.Common.Service"" singleton=""true"" >
  <property name=""BinaryDataDao"" ref=""BinaryDataDao"" />
  <property name=""PersonAttachmentDao"" ref=""PersonAttachmentDao"" />
  <property name=""InstitutionAttachmentDao"" ref=""InstitutionAttachmentDao"" />
  <property name=""InstitutionDao"" ref=""InstitutionDao"" />
  <property name=""PersonDao"" ref=""PersonDao"" />
  <property name=""SecurityService"" ref=""SecurityService"" />
  </object>
  </objects>")
                 .BindProperty(x => x.SettingsKey).ToValue("FILESERVICE_SETTINGS")
                 .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                 .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // The dictionary is built through its copy constructor from a literal with three
            // entries. All three extensions map to one value. Keys include the leading dot and use
            // the default comparer, which is case-sensitive, so ".PNG" is a different key from
            // ".png". The FileServiceSettings XML refers to this object by the name
            // MimeTypeMapping.
            ContextRegistrations.RegisterNamed<System.Collections.Generic.Dictionary<string, string>>(ctx, "MimeTypeMapping")
             .BindConstructorArg(0).ToValue(new System.Collections.Generic.Dictionary<string, string>() { { ".png", "application/image" }, { ".jpg", "application/image" }, { ".gif", "application/image" } })
            ;

            // This is the four-property provider pattern that the MyWork, CLM, form and
            // print-template providers repeat. It sets a settings key, ModuleSettingDao, a named
            // default settings object and SettingsCache.
            ContextRegistrations.RegisterNamed<CalendarSettingsProvider>(ctx, "CalendarSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("CALENDAR_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToRegistered("CalendarDefaultSettings")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // Saturday and Sunday are the non-working days, and VACATION is the one activity code
            // listed as a full day off. Both lists are created once, when Init_services runs, and
            // passed in as values.
            ContextRegistrations.RegisterNamed<CalendarSettings>(ctx, "CalendarDefaultSettings")
                .BindProperty(x => x.NotWorkingDays).ToValue(new System.Collections.Generic.List<DayOfWeek>() { DayOfWeek.Sunday, DayOfWeek.Saturday })
                .BindProperty(x => x.ActivityFullDayOff).ToValue(new System.Collections.Generic.List<string>() { "VACATION" })
                .BindProperty(x => x.ShowAllDaysInContactHours).ToValue(false)
                ;

            // Its defaults come from MWDefaultSettings, registered next, under the key
            // MOBILE_MYWORK_SETTINGS.
            ContextRegistrations.RegisterNamed<MyWorkSettingsProvider>(ctx, "MyWorkSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_MYWORK_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToRegistered("MWDefaultSettings")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // All three flags in the default object are true: ShowMyActivity, ShowOrders and
            // ShowTransactions.
            ContextRegistrations.RegisterNamed<MWModuleSettingDto>(ctx, "MWDefaultSettings")
                .BindProperty(x => x.ShowMyActivity).ToValue(true)
                .BindProperty(x => x.ShowOrders).ToValue(true)
                .BindProperty(x => x.ShowTransactions).ToValue(true)
                ;

            // Its defaults come from ClmDefaultSettings, registered next, under the key
            // MOBILE_CLM_SETTINGS.
            ContextRegistrations.RegisterNamed<ClmSettingsProvider>(ctx, "ClmSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_CLM_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToRegistered("ClmDefaultSettings")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // AuditExecution is the only property this default object sets.
            ContextRegistrations.RegisterNamed<ClmModuleSettingDto>(ctx, "ClmDefaultSettings")
                .BindProperty(x => x.AuditExecution).ToValue(true)
                ;

            // Its defaults come from FormDefaultSettings, registered next, under the key
            // MOBILE_FORM_SETTINGS.
            ContextRegistrations.RegisterNamed<FormSettingsProvider>(ctx, "FormSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_FORM_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToRegistered("FormDefaultSettings")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // HistoryDepth is 20, and Elements is bound to an empty list definition of
            // ElementSetting rather than left unset.
            ContextRegistrations.RegisterNamed<FormSettings>(ctx, "FormDefaultSettings")
                .BindProperty(x => x.HistoryDepth).ToValue(20)
                .BindProperty(x => x.Elements).To(Def.List<ElementSetting>())
                ;

            // This provider also receives SQLRunnerDao. No DefaultSettings is bound here, and the
            // same holds for the support, customer-edit, relation-types and historical-data
            // providers.
            ContextRegistrations.RegisterNamed<DBSettingsProvider>(ctx, "DBSettingsProvider")
                .BindProperty(x => x.SQLRunnerDao).ToRegistered("SQLRunnerDao")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_DB_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // This provider keeps the key, DAO and cache shape but has no default object bound.
            ContextRegistrations.RegisterNamed<SupportInformationProvider>(ctx, "SupportInformationProvider")
                .BindProperty(x => x.SettingsKey).ToValue("SUPPORT_INFO")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // Its key is MOBILE_CUSTOMER_EDIT_SETTINGS, and it has no default object bound.
            ContextRegistrations.RegisterNamed<CustomerEditSettingsProvider>(ctx, "CustomerEditSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_CUSTOMER_EDIT_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // LinkedTargetProvider reads relation types through this object. That links the
            // MOBILE_RELATIONS_SETTINGS key to ManageContactDetailService.
            ContextRegistrations.RegisterNamed<RelationTypesProvider>(ctx, "RelationTypesProvider")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_RELATIONS_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // COOPERATING_PATIENT is passed as LinkedTypeKey. PersonSearchService consumes this
            // provider.
            ContextRegistrations.RegisterNamed<LinkedPatientProvider>(ctx, "LinkedPatientProvider")
                .BindProperty(x => x.LinkedTypeKey).ToValue("COOPERATING_PATIENT")
                .BindProperty(x => x.CatchmentPharmacyDao).ToRegistered("CatchmentPharmacyDao")
                ;

            // ManageContactDetailService consumes this provider. It combines SecurityService,
            // RelationTypesProvider and CatchmentPharmacyDao.
            ContextRegistrations.RegisterNamed<LinkedTargetProvider>(ctx, "LinkedTargetProvider")
              .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
            .BindProperty(x => x.RelationTypesProvider).ToRegistered("RelationTypesProvider")
            .BindProperty(x => x.CatchmentPharmacyDao).ToRegistered("CatchmentPharmacyDao")
                ;

            // This XML defines three chains, each taking its actions as the constructor argument
            // "actions", typed by the list's element-type. DaySummaryActionChain lists
            // HolidaySummaryAction before BaseSummaryAction. CalendarDetailActionChain lists the
            // activity-count action before the order-count action. DaySummaryWaypointActionChain
            // lists BaseSummaryWayPointAction. Reordering the refs changes the order in which each
            // chain receives its actions. Refs such as CalendarService, ManageOrderService and
            // ActivityLogHelper appear only in this text, not as registrations in this method.
            ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "DaySummarySettings")
                .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
      <objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
                  <!-- Day Summary  -->
  <object id=""DaySummaryActionChain"" type=""Dalnetix.Common.Service.Contract.DaySummaryActionChain,Dalnetix.Common.Service.Contract"" >
    <constructor-arg name=""actions"">
      <list element-type=""Dalnetix.Common.Service.Contract.DaySummaryAction, Dalnetix.Common.Service.Contract"">
        <ref object=""HolidaySummaryAction"" />
        <ref object=""BaseSummaryAction"" />
        <!--<ref object=""OrderDaySummaryAction"" />-->
      </list>
    </constructor-arg>
  </object>
  <object id=""HolidaySummaryAction"" type=""Dalnetix.ActivityCR.Service.HolidayDaySummaryAction, Dalnetix.ActivityCR.Service"" >
    <property name=""CalendarService"" ref=""CalendarService"" />
  </object>
  <object id=""BaseSummaryAction"" type=""Dalnetix.ActivityCR.Service.BaseDaySummaryAction, Dalnetix.ActivityCR.Service"" >
    <property name=""ActivityDao"" ref=""ActivityDao"" />
    <property name=""QnrResultDao"" ref=""QnrResultDao"" />
    <property name=""GeneralSettings"" ref=""GeneralSettingsProvider"" />
    <property name=""ActivityLogHelper"" ref=""ActivityLogHelper"" />
    <property name=""SecurityService"" ref=""SecurityService"" />
    <property name=""CalendarService"" ref=""CalendarService"" />
  </object>
  <!--<object id=""OrderDaySummaryAction"" type=""Dalnetix.TOrder.Service.OrderDaySummaryAction, Dalnetix.TOrder.Service"" >
    <property name=""ManageOrderService"" ref=""ManageOrderService"" />
  </object>-->
<!-- Calendar Detail -->
    <object id=""CalendarDetailActionChain"" type=""Dalnetix.Common.Service.Contract.CalendarDetailActionChain,Dalnetix.Common.Service.Contract"" >
        <constructor-arg name=""actions"">
        <list element-type=""Dalnetix.Common.Service.Contract.CalendarDetailAction, Dalnetix.Common.Service.Contract"">
        <ref object=""ActivityCountCalendarDetailAction"" />
        <ref object=""OrderCountCalendarDetailAction"" />
        <!--<ref object=""TrackingDiaryCountCalendarDetailAction"" />-->
        </list>
        </constructor-arg>
        </object>
        <object id=""ActivityCountCalendarDetailAction"" type=""Dalnetix.ActivityCR.Service.ActivityCountCalendarDetailAction, Dalnetix.ActivityCR.Service"" >
            <property name=""ActivityDao"" ref=""ActivityDao"" />
            <property name=""ActivityService"" ref=""ManageActivityService"" />
        </object>
        <object id=""OrderCountCalendarDetailAction"" type=""Dalnetix.TOrder.Service.OrderCountCalendarDetailAction, Dalnetix.TOrder.Service"" >
            <property name=""ManageOrderService"" ref=""ManageOrderService"" />
        </object>
       <!--<object id=""TrackingDiaryCountCalendarDetailAction"" type=""Dalnetix.TrackingDiary.Service.TrackingDiaryCountCalendarDetailAction, Dalnetix.TrackingDiary.Service"" >
             <property name=""ManageTrackingDiaryService"" ref=""ManageTrackingDiaryService"" />
        </object>-->
  <!-- Day Summary WayPoints -->
  <object id=""DaySummaryWaypointActionChain"" type=""Dalnetix.Common.Service.Contract.DaySummaryActionChain,Dalnetix.Common.Service.Contract"" >
    <constructor-arg name=""actions"">
      <list element-type=""Dalnetix.Common.Service.Contract.DaySummaryAction, Dalnetix.Common.Service.Contract"">
        <ref object=""BaseSummaryWayPointAction"" />
        <!--<ref object=""OrderDaySummaryWayPointAction"" />-->
        <!--<ref object=""UserHomeWayPointAction"" />-->
      </list>
    </constructor-arg>
  </object>
  <object id=""BaseSummaryWayPointAction"" type=""Dalnetix.ActivityCR.Service.BaseDaySummaryWayPointAction, Dalnetix.ActivityCR.Service"" >
    <property name=""ActivityService"" ref=""ManageActivityService"" />
    <property name=""ActivityDao"" ref=""ActivityDao"" />
    <property name=""QnrResultDao"" ref=""QnrResultDao"" />
    <property name=""GeneralSettings"" ref=""GeneralSettingsProvider"" />
    <property name=""ActivityLogHelper"" ref=""ActivityLogHelper"" />
    <property name=""SecurityService"" ref=""SecurityService"" />
    <property name=""CalendarService"" ref=""CalendarService"" />
  </object>
  <!--<object id=""OrderDaySummaryWayPointAction"" type=""Dalnetix.TOrder.Service.OrderDaySummaryWayPointAction, Dalnetix.TOrder.Service"" >
    <property name=""ManageOrderService"" ref=""ManageOrderService"" />
    <property name=""AuditService"" ref=""AuditService"" />
    <property name=""InstitutionSearchService"" ref=""InstitutionSearchService"" />
    <property name=""SecurityService"" ref=""SecurityService"" />
  </object>-->
  <!--<object id=""UserHomeWayPointAction"" type=""Dalnetix.Common.Service.UserHomeWayPointAction, Dalnetix.Common.Service"">
    <property name=""SecurityService"" ref=""SecurityService"" />
    <property name=""ManageContactDetailService"" ref=""ManageContactDetailService"" />
  </object>-->
  <!-- /Day Summary -->
                </objects>")
               .BindProperty(x => x.SettingsKey).ToValue("DAY_SUMMARY")
               .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
               .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                ;

            // Wraps DaySummarySettings the same way FileResourceAdapter wraps FileServiceSettings.
            // It is registered under its own name, and no object in this method refers to it.
            ContextRegistrations.RegisterNamed<ModuleSettingsResourceAdapter>(ctx, "DaySummarySettingsResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered("DaySummarySettings")
                ;

            // Its defaults come from PrintTemplateDefaultSettings, registered on the next line.
            ContextRegistrations.RegisterNamed<PrintTemplateSettingsProvider>(ctx, "PrintTemplateSettingsProvider")
               .BindProperty(x => x.SettingsKey).ToValue("PRINT_TEMPLATE_SETTINGS")
               .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
               .BindProperty(x => x.DefaultSettings).ToRegistered("PrintTemplateDefaultSettings")
               .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
               ;

            // No properties are bound, so the default object holds whatever
            // PrintTemplateSettingDto sets on construction.
            ContextRegistrations.RegisterNamed<PrintTemplateSettingDto>(ctx, "PrintTemplateDefaultSettings");

            // This provider differs from the others in two ways. Its default is an inline
            // definition of EmergencyModuleSettingDto, which has no name and cannot be referenced
            // elsewhere. Its Cache is NoCacheService instead of SettingsCache.
            ContextRegistrations.RegisterNamed<EmergencySettingsProvider>(ctx, "EmergencySettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("EMERGENCY_SETTING")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToInlineDefinition<EmergencyModuleSettingDto>()
                .BindProperty(x => x.Cache).ToRegistered("NoCacheService")
                ;

            // Key, DAO and SettingsCache only, with no default object, under
            // HISTORICAL_REMOVAL_SETTING.
            ContextRegistrations.RegisterNamed<HistoricalDataSettingsProvider>(ctx, "HistoricalDataSettingsProvider")
              .BindProperty(x => x.SettingsKey).ToValue("HISTORICAL_REMOVAL_SETTING")
              .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
              .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
              ;

            // This object is registered with no properties bound. FileService receives it as
            // FileRepositoryInfo.
            ContextRegistrations.RegisterNamed<TempFileRepositoryInfo>(ctx, "FileRepositoryInfo");

            // The constructor argument is matched by its type, INoteAttachmentDao, not by
            // position. BinaryDataDao and SecurityService are set as properties afterwards.
            ContextRegistrations.RegisterNamed<NoteBinaryDataStrategy>(ctx, "NoteBinaryDataStrategy")
                .BindConstructorArg<INoteAttachmentDao>().ToRegistered("NoteAttachmentDao")
                .BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
            ;

            // The constructor arguments are bound by index 0 to 3, each with an explicit type. The
            // indexes must follow the constructor's parameter order, so reordering those
            // parameters means renumbering here.
            ContextRegistrations.RegisterNamed<SearchConfigService>(ctx, "SearchConfigService")
                .BindConstructorArg<ISearchConfigDao>(0).ToRegistered("SearchConfigDao")
                .BindConstructorArg<IUserSearchConfigDao>(1).ToRegistered("UserSearchConfigDao")
                .BindConstructorArg<ISecurityService>(2).ToRegistered("SecurityService")
                .BindConstructorArg<IOrgUnitSearchConfigDao>(3).ToRegistered("OrgUnitSearchConfigDao")
                ;


            // The default here is the plain string "en", under the key MOBILE_CULTURE. Unlike the
            // settings providers above, this object gets no ModuleSettingDao or Cache from this
            // registration.
            ContextRegistrations.RegisterNamed<UserCultureHelper>(ctx, "UserCultureHelper")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.DefaultSettings).ToValue("en")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_CULTURE")
            ;
        }
    }
}
