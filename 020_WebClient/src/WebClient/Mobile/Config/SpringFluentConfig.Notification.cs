/*
 * Registers, in one Spring.NET context, the objects that build and send notifications and render
 * templates, and wires each object to the others by registered name. It yields two senders.
 * "Notification" runs the standard template processor. "DalnetixNotification" runs
 * "EformDalnetixTemplateProcessor", whose adapter and renderer factories look up a data key such
 * as "AttEmailOrderWrapper" in a string-to-string mapping and get back the name of the adapter or
 * render to use. Every link is a name string, so each key and value must match a registration
 * exactly. The method also registers token persistence and a Razor-plus-PDF template processor.
 * Adapters marked as prototypes are created per request, while the other objects keep Spring's
 * default singleton scope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Welvolor.Notification;
using Welvolor.Templates;
using PRIVONOR.Eforms.Template;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Audit.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Welvolor.Web.Mvc.Extensions;
using Dalnetix.ModuleSettings;
using Dalnetix.Notification;
using Dalnetix.Notification.Settings;
using Dalnetix.Notification.Sms;
using Dalnetix.Notification.Sms.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Templates;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Pdf;
using Dalnetix.Templates.Service;
using Dalnetix.Warehouse.Service.Templates;
using Spring.Context;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using Spring.Objects.Factory.Config;
using ExportDataAdapter = Dalnetix.Warehouse.Service.Templates.ExportDataAdapter;
using XSLRender = Dalnetix.Templates.XSLRender;

namespace WebClient.Mobile.Config
{
    /// <summary>
    /// Spring config class for notifications
    /// </summary>
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Initialize the spring context
        /// </summary>
        public static void Init_notification(IConfigurableApplicationContext ctx, bool registerDefaultRenderContext = true)
        {
            // Registers the type converter for the message type named
            // "Welvolor.Notification.EmailAddress". String values bound to properties of that type
            // go through the "EmailAddressConverter" object, so the key must match that type name
            // exactly.
            ContextRegistrations.RegisterNamed<CustomConverterConfigurer>(ctx, "CustomConverterConfigurer")
                .BindPropertyNamed<IDictionary>("CustomConverters")
                .To(Def.Dictionary<string, TypeConverter>(d =>
                {
                    d.Set(Def.Value("Welvolor.Notification.EmailAddress"), Def.Reference<TypeConverter>("EmailAddressConverter"));
                }));

            // Singleton, so the converter that the dictionary above references is one shared
            // instance.
            ContextRegistrations.RegisterNamed<EmailAddressConverter>(ctx, "EmailAddressConverter").AsSingleton();
			
			// Both template managers read from the same "TemplateStoreDao". This one backs the
			// Dalnetix and Eform template processors, while "TemplateManager" backs the standard
			// processors and the PDF processor.
			ContextRegistrations.RegisterNamed<DalnetixBinaryTemplateManager>(ctx, "BinaryTemplateManager")
                .BindProperty(x => x.TemplateStoreDao).ToRegistered("TemplateStoreDao");

            // "TemplateManager" is a DalnetixTemplateManager, a different type from
            // "BinaryTemplateManager" even though both use the same store.
            ContextRegistrations.RegisterNamed<DalnetixTemplateManager>(ctx, "TemplateManager")
                .BindProperty(x => x.TemplateStoreDao).ToRegistered("TemplateStoreDao");

            // No other object in this method references "TemplatesService". The context must hold
            // "TemplateStoreDao" and "SecurityService" by the time it is created.
            ContextRegistrations.RegisterNamed<TemplatesService>(ctx, "TemplatesService")
                .BindProperty(x => x.TemplateStoreDao).ToRegistered("TemplateStoreDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

            // "Notification" uses this processor. Its adapter factory is the container-built
            // "TemplateDataAdapterFactory", unlike the one in "RealTemplateProcessor" below.
            ContextRegistrations.RegisterNamed<StandardTemplateProcessor>(ctx, "TemplateProcessor")
                .BindProperty(x => x.DataAdapterFactory).ToRegistered("TemplateDataAdapterFactory")
                .BindProperty(x => x.Render).ToRegistered("TemplateRender")
                .BindProperty(x => x.TemplateManager).ToRegistered("TemplateManager");

            // Same type, render and manager as "TemplateProcessor"; only the adapter factory
            // differs. The RealTemplateDataAdapterFactory is built with new once, while this
            // method runs, and is bound as a plain value, so the container injects nothing into
            // it.
            ContextRegistrations.RegisterNamed<StandardTemplateProcessor>(ctx, "RealTemplateProcessor")
                .BindProperty(x => x.DataAdapterFactory).ToValue(new RealTemplateDataAdapterFactory())
                .BindProperty(x => x.Render).ToRegistered("TemplateRender")
                .BindProperty(x => x.TemplateManager).ToRegistered("TemplateManager");

            // When callers pass false, they must register their own "TemplateRenderContext"
            // object. "TemplateRender" and both Dalnetix template processors reference it by name.
            if (registerDefaultRenderContext)
            {
                // BackgroundTemplateRenderContext is the default implementation registered under
                // that name.
                ContextRegistrations.RegisterNamed<BackgroundTemplateRenderContext>(ctx, "TemplateRenderContext");
            }

            // "TemplateRender" is the XSLT render. Most notification keys in the renderer
            // factories point to it, and it is the default render of "DalnetixRendererFactory".
            ContextRegistrations.RegisterNamed<XSLRender>(ctx, "TemplateRender")
                .BindProperty(x => x.RenderContext).ToRegistered("TemplateRenderContext");


            // Fully qualified because Welvolor.Notification, also imported, has its own
            // DataAdapterFactory, registered below as "NotificationDataAdapterFactory". Without
            // the namespace the type name is ambiguous and the file does not compile.
            ContextRegistrations.RegisterNamed<Dalnetix.Templates.DataAdapterFactory>(ctx, "TemplateDataAdapterFactory")
                ;
            // Uses "DalnetixDataAdapterFactory" and "DalnetixRendererFactory", so it handles
            // "WHExportContext", a key the Eform pair used by "DalnetixNotification" does not map.
            // It reads templates through "BinaryTemplateManager".
            ContextRegistrations.RegisterNamed<DalnetixTemplateProcessor>(ctx, "DalnetixTemplateProcessor")
                .BindProperty(x => x.DalnetixDataAdapterFactory).ToRegistered("DalnetixDataAdapterFactory")
                .BindProperty(x => x.DalnetixRendererFactory).ToRegistered("DalnetixRendererFactory")
                .BindProperty(x => x.TemplateManager).ToRegistered("BinaryTemplateManager")
                .BindProperty(x => x.RenderContext).ToRegistered("TemplateRenderContext");

            // Each value names another registered object.
            ContextRegistrations.RegisterNamed<DalnetixDataAdapterFactory>(ctx, "DalnetixDataAdapterFactory")
                .BindProperty(x => x.Mapping).ToValue(
                    new Dictionary<string, string>
                    {
                        { "WHExportContext", "WHExportDataAdapter"},
                        { "EFExportContext", "EformExportDataAdapter"},
                        { "TOExportContext", "EformExportDataAdapter"},
                        { "SmsNotificationWrapper", "XmlSerializerDataAdapterV2"},
                        { "ShareMediaNofiticationWrapper", "DalnetixEmailDataAdapter-ShareMediaNofiticationWrapper"},
                        { "DalnetixNotificationDataContext", "XmlSerializerDataAdapterV2"},
                        { "DalnetixNotificationDataContextSendEmailAction", "RealXmlSerializerCombinedDataAdapter"},
                        { "AttEmailOrderWrapper", "DalnetixEmailDataAdapter"}
                    });
			
			// Its keys match those of "DalnetixDataAdapterFactory", plus two _cshtml variants. For
			// example, "AttEmailOrderWrapper" gives "TemplateRender" (XSLT) and
			// "AttEmailOrderWrapper_cshtml" gives "RazorRender", so the same wrapper goes through
			// a different engine depending on the key looked up. "SyncfusionWordRender" must be a
			// resolvable name in the context for the EF and TO export keys.
			ContextRegistrations.RegisterNamed<DalnetixRendererFactory>(ctx, "DalnetixRendererFactory")
                .BindProperty(x => x.DefaultRender).ToRegistered("TemplateRender")
                .BindProperty(x => x.Mapping).ToValue(
                    new Dictionary<string, string>
                    {
                        { "WHExportContext", "WHRender"},
                        { "EFExportContext", "SyncfusionWordRender"},
                        { "TOExportContext", "SyncfusionWordRender"},
                        { "SmsNotificationWrapper", "TemplateRender"},
                        { "DalnetixNotificationDataContext", "TemplateRender"},
                        { "DalnetixNotificationDataContextSendEmailAction", "TemplateRender"},
                        { "ShareMediaNofiticationWrapper", "TemplateRender"},
                        { "ShareMediaNofiticationWrapper_cshtml", "RazorRender"},
                        { "AttEmailOrderWrapper", "TemplateRender"},
                        { "AttEmailOrderWrapper_cshtml", "RazorRender" },
                        });

            // The Warehouse ExportDataAdapter (see the alias at the top) with three service
            // references, reached through the "WHExportContext" key. "EformExportDataAdapter"
            // below is the same type, registered with no property bindings.
            ContextRegistrations.RegisterNamed<ExportDataAdapter>(ctx, "WHExportDataAdapter")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.PersonSearchService).ToRegistered("PersonSearchService")
                .BindProperty(x => x.InstitutionSearchService).ToRegistered("InstitutionSearchService");

            // The Syncfusion renderer that "DalnetixRendererFactory" maps only for
            // "WHExportContext".
            ContextRegistrations.RegisterNamed<SyncfusionRenderer>(ctx, "WHRender");

            // Uses "Persister", "DataAdapterFactory" and "TemplateProcessor" from the standard
            // stack. It shares "SpringChannelFactory" with "DalnetixNotification".
            ContextRegistrations.RegisterNamed<Welvolor.Notification.Notification>(ctx, "Notification")
                .BindProperty(x => x.Persister).ToRegistered("NotificationPersister")
                .BindProperty(x => x.DataAdapterFactory).ToRegistered("NotificationDataAdapterFactory")
                .BindProperty(x => x.ChannelFactory).ToRegistered("SpringChannelFactory")
                .BindProperty(x => x.TemplateProcessor).ToRegistered("TemplateProcessor");

            // "SpringDataAdapterFactory" is bound twice, as the data adapter factory and as the
            // template processing strategy factory, because it carries both Mapping and
            // StrategyMapping. The persister is the activity persister rather than
            // "NotificationPersister".
            ContextRegistrations.RegisterNamed<DalnetixNotification>(ctx, "DalnetixNotification")
                .BindProperty(x => x.Persister).ToRegistered("DalnetixNotificationActivityPersister")
                .BindProperty(x => x.DataAdapterFactory).ToRegistered("SpringDataAdapterFactory")
                .BindProperty(x => x.ChannelFactory).ToRegistered("SpringChannelFactory")
                .BindProperty(x => x.TemplateProcessor).ToRegistered("EformDalnetixTemplateProcessor")
                .BindProperty(x => x.TemplateProcessingStrategyFactory).ToRegistered("SpringDataAdapterFactory");

            // Prototype adapter that "SpringDataAdapterFactory" names for
            // "SmsNotificationWrapper".
            ContextRegistrations.RegisterNamed<ChannelMessageDataAdapter>(ctx, "ChannelMessageDataAdapter").AsPrototype();

            // The adapters and the strategy the mappings below name; adapters keep each call's data, so they are prototypes.
            ContextRegistrations.RegisterNamed<DalnetixEmailDataAdapter>(ctx, "DalnetixEmailDataAdapter").AsPrototype();
            // Generic adapter closed over ShareMediaNofiticationWrapper. Its registered name joins
            // the adapter name and the wrapper name with a hyphen, and the mappings must use that
            // exact string.
            ContextRegistrations.RegisterNamed<GenericDalnetixEmailDataAdapter<Dalnetix.ActivityCR.Service.Notification.ShareMediaNofiticationWrapper>>(ctx, "DalnetixEmailDataAdapter-ShareMediaNofiticationWrapper").AsPrototype();
            // Same pattern for AttEmailOrderWrapper. Only "SpringDataAdapterFactory" and
            // "EformDalnetixDataAdapterFactory" name this adapter; "DalnetixDataAdapterFactory"
            // maps that key to the plain "DalnetixEmailDataAdapter".
            ContextRegistrations.RegisterNamed<GenericDalnetixEmailDataAdapter<Dalnetix.TOrder.Service.Notification.AttEmailOrderWrapper>>(ctx, "DalnetixEmailDataAdapter-AttEmailOrderWrapper").AsPrototype();
            // Combines an inline RealXmlSerializerDataAdapter, which has no name and so no other
            // object can reference it, with the named "XmlSerializerDataAdapterV2" registered at
            // the end of this method.
            ContextRegistrations.RegisterNamed<RealXmlSerializerCombinedDataAdapter>(ctx, "RealXmlSerializerCombinedDataAdapter").AsPrototype()
                .BindProperty(x => x.RealXmlSerializerDataAdapter).ToInlineDefinition<RealXmlSerializerDataAdapter>()
                .BindProperty(x => x.XmlSerializerDataAdapterV2).ToRegistered("XmlSerializerDataAdapterV2");
            // Fully qualified. It is reached only through the "PushNotificationWrapper" key of
            // "SpringDataAdapterFactory".
            ContextRegistrations.RegisterNamed<Dalnetix.Notification.Push.PushMessageDataAdapter>(ctx, "PushMessageDataAdapter").AsPrototype();
            // Every StrategyMapping value below names this strategy. It reads templates from
            // "BinaryTemplateManager".
            ContextRegistrations.RegisterNamed<HtmlEmailStrategy>(ctx, "HtmlEmailStrategy")
                .BindProperty(x => x.TemplateManager).ToRegistered("BinaryTemplateManager");

            // Values in Mapping are names of registered objects, for example
            // "ChannelMessageDataAdapter" and "PushMessageDataAdapter".
            ContextRegistrations.RegisterNamed<SpringDataAdapterFactory>(ctx, "SpringDataAdapterFactory")

                .BindProperty(x => x.Mapping).ToValue(
                    new Dictionary<string, string>
                        {
                            { "EFExportContext", "DalnetixEmailDataAdapter"},
                            { "SmsNotificationWrapper", "ChannelMessageDataAdapter"},
                            { "DalnetixNotificationDataContext", "DalnetixEmailDataAdapter"},
                            { "DalnetixNotificationDataContextSendEmailAction", "RealXmlSerializerCombinedDataAdapter"},
                            { "ShareMediaNofiticationWrapper", "DalnetixEmailDataAdapter-ShareMediaNofiticationWrapper"},
                            { "PushNotificationWrapper", "PushMessageDataAdapter"},
                            { "AttEmailOrderWrapper", "DalnetixEmailDataAdapter-AttEmailOrderWrapper"},
                            { "StdQnrResultChangedDataWrapper", "RealXmlSerializerCombinedDataAdapter"},
                            { "PasswordResetEmailData", "DalnetixEmailDataAdapter"},
                        })
				.BindProperty(x => x.StrategyMapping).ToDictionary(d =>
                {
                    // Six keys get "HtmlEmailStrategy". "SmsNotificationWrapper",
                    // "PushNotificationWrapper" and "PasswordResetEmailData" appear in Mapping but
                    // have no strategy entry. The values are Def.Value strings, that is object
                    // names, not object references.
                    d.Set(Def.Value("EFExportContext"), Def.Value("HtmlEmailStrategy"));
                    d.Set(Def.Value("DalnetixNotificationDataContext"), Def.Value("HtmlEmailStrategy"));
                    d.Set(Def.Value("DalnetixNotificationDataContextSendEmailAction"), Def.Value("HtmlEmailStrategy"));
                    d.Set(Def.Value("ShareMediaNofiticationWrapper"), Def.Value("HtmlEmailStrategy"));
                    d.Set(Def.Value("AttEmailOrderWrapper"), Def.Value("HtmlEmailStrategy"));
                    d.Set(Def.Value("StdQnrResultChangedDataWrapper"), Def.Value("HtmlEmailStrategy"));
                });
            // This is the processor used by "DalnetixNotification". It differs from
            // "DalnetixTemplateProcessor" only in its adapter and renderer factories.
            ContextRegistrations.RegisterNamed<DalnetixTemplateProcessor>(ctx, "EformDalnetixTemplateProcessor")
                .BindProperty(x => x.DalnetixDataAdapterFactory).ToRegistered("EformDalnetixDataAdapterFactory")
                .BindProperty(x => x.DalnetixRendererFactory).ToRegistered("EformDalnetixRendererFactory")
                .BindProperty(x => x.TemplateManager).ToRegistered("BinaryTemplateManager")
                .BindProperty(x => x.RenderContext).ToRegistered("TemplateRenderContext");

            // Compared with "DalnetixDataAdapterFactory", this mapping adds
            // "PdfSignExportContext", "StdQnrResultChangedDataWrapper" and the generic "xslt" key,
            // drops "WHExportContext", and sends "AttEmailOrderWrapper" to the generic adapter
            // instead of the plain one. A "WHExportContext" lookup therefore has no entry here.
            ContextRegistrations.RegisterNamed<DalnetixDataAdapterFactory>(ctx, "EformDalnetixDataAdapterFactory")
                .BindProperty(x => x.Mapping).ToValue(
                    new Dictionary<string, string>
                        {
                            { "PdfSignExportContext", "EformExportDataAdapter"},
                            { "EFExportContext", "EformExportDataAdapter"},
                            { "TOExportContext", "EformExportDataAdapter"},
                            { "SmsNotificationWrapper", "XmlSerializerDataAdapterV2"},
                            { "ShareMediaNofiticationWrapper", "DalnetixEmailDataAdapter-ShareMediaNofiticationWrapper"},
                            { "DalnetixNotificationDataContext", "XmlSerializerDataAdapterV2"},
                            { "DalnetixNotificationDataContextSendEmailAction", "RealXmlSerializerCombinedDataAdapter"},
                            { "AttEmailOrderWrapper", "DalnetixEmailDataAdapter-AttEmailOrderWrapper"},
                            { "StdQnrResultChangedDataWrapper", "RealXmlSerializerCombinedDataAdapter"},
                            {"xslt", "XmlSerializerDataAdapterV2"}
                        });

            // DefaultRender is "ExcelRender" here but "TemplateRender" in
            // "DalnetixRendererFactory", so the two processors do not share a default.
            ContextRegistrations.RegisterNamed<DalnetixRendererFactory>(ctx, "EformDalnetixRendererFactory")
                .BindProperty(x => x.DefaultRender).ToRegistered("ExcelRender")
                .BindProperty(x => x.Mapping).ToDictionary(d =>
                {
                    // Besides the per-wrapper keys, this mapping has the bare "xslt" and "cshtml"
                    // keys, which go to "TemplateRender" and "RazorRender". "PdfSignRenderer" and
                    // "SyncfusionWordRender" must be resolvable names in the context.
                    d.Set(Def.Value("PdfSignExportContext"), Def.Value("PdfSignRenderer"));
                    d.Set(Def.Value("EFExportContext"), Def.Value("SyncfusionWordRender"));
                    d.Set(Def.Value("TOExportContext"), Def.Value("SyncfusionWordRender"));
                    d.Set(Def.Value("SmsNotificationWrapper"), Def.Value("TemplateRender"));
                    d.Set(Def.Value("DalnetixNotificationDataContext"), Def.Value("TemplateRender"));
                    d.Set(Def.Value("DalnetixNotificationDataContextSendEmailAction"), Def.Value("TemplateRender"));
                    d.Set(Def.Value("ShareMediaNofiticationWrapper"), Def.Value("TemplateRender"));
                    d.Set(Def.Value("ShareMediaNofiticationWrapper_cshtml"), Def.Value("RazorRender"));
                    d.Set(Def.Value("AttEmailOrderWrapper"), Def.Value("TemplateRender"));
                    d.Set(Def.Value("AttEmailOrderWrapper_cshtml"), Def.Value("RazorRender"));
                    d.Set(Def.Value("StdQnrResultChangedDataWrapper"), Def.Value("TemplateRender"));
                    d.Set(Def.Value("xslt"), Def.Value("TemplateRender"));
                    d.Set(Def.Value("cshtml"), Def.Value("RazorRender"));
						});

            // Has no property bindings, unlike "WHExportDataAdapter". It serves the PdfSign, EF
            // and TO export keys.
            ContextRegistrations.RegisterNamed<ExportDataAdapter>(ctx, "EformExportDataAdapter");
            // The default render of "EformDalnetixRendererFactory".
            ContextRegistrations.RegisterNamed<ExcelRender>(ctx, "ExcelRender");

            // "Notification" uses this object as its DataAdapterFactory.
            ContextRegistrations.RegisterNamed<Welvolor.Notification.DataAdapterFactory>(ctx, "NotificationDataAdapterFactory");
            ContextRegistrations.RegisterNamed<ChannelFactory>(ctx, "NotificationChannelFactory");

            ContextRegistrations.RegisterNamed<SpringChannelFactory>(ctx, "SpringChannelFactory");
            // The persister and "DalnetixNotificationActivityPersister" share "AuditService" and
            // "NotificationSettingsProvider".
            ContextRegistrations.RegisterNamed<DalnetixNotificationMSPersister>(ctx, "NotificationPersister")
                .BindProperty(x => x.AuditService).ToRegistered("AuditService")
                .BindProperty(x => x.NotificationSettings).ToRegistered("NotificationSettingsProvider");

            // Reads notification settings through "ModuleSettingDao" under the key shown, with
            // "SettingsCache". DefaultSettings is bound to the list registered just below. The
            // inline provider of "PdfRender" uses the same DAO and cache with a different key.
            ContextRegistrations.RegisterNamed<NotificationSettingsProvider>(ctx, "NotificationSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("MOBILE_NOTIF_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToRegistered("NotificationDefaultSetting")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            // Built with the list's default constructor, so the default event list starts empty.
            // It is registered through ctx directly rather than through ContextRegistrations.
            ctx.RegisterNamed<List<INotificationEvent>>("NotificationDefaultSetting");

            // Needs only "UserCultureHelper". No other object in this method references this
            // resolver.
            ContextRegistrations.RegisterNamed<NotificationLanguageResolver>(ctx, "NotificationLanguageResolver")
                .BindProperty(x => x.UserCultureHelper).ToRegistered("UserCultureHelper");

            // Constructor arguments are bound by index, so 0 and 1 must follow the constructor's
            // parameter order: audit service first, then security service.
            ContextRegistrations.RegisterNamed<TokenAuditPersister>(ctx, "TokenPersister")
                .BindConstructorArg<IAuditService>(0).ToRegistered("AuditService")
                .BindConstructorArg<ISecurityService>(1).ToRegistered("SecurityService");

            // Registered as a BaseTokenStrategy under the name "TokenStrategy". "TokenManager"
            // takes it as its TokenStrategy argument.
            ContextRegistrations.RegisterNamed<BaseTokenStrategy>(ctx, "TokenStrategy")
                .BindConstructorArg<IAuthorizationTokenPersister>(0).ToRegistered("TokenPersister");

            // "TokenPersister" is shared, so the strategy and the manager receive the same
            // singleton persister.
            ContextRegistrations.RegisterNamed<TokenManager>(ctx, "TokenManager")
                .BindConstructorArg<IAuthorizationTokenPersister>(0).ToRegistered("TokenPersister")
                .BindConstructorArg<TokenStrategy>(1).ToRegistered("TokenStrategy");

            // Has the same audit and settings bindings as "NotificationPersister", plus
            // "ManageActivityService". It is the persister of "DalnetixNotification".
            ContextRegistrations.RegisterNamed<DalnetixNotificationActivityPersister>(ctx, "DalnetixNotificationActivityPersister")
                .BindProperty(x => x.AuditService).ToRegistered("AuditService")
                .BindProperty(x => x.NotificationSettings).ToRegistered("NotificationSettingsProvider")
                .BindProperty(x => x.ActivityService).ToRegistered("ManageActivityService");


            // Takes the plain "TemplateManager" and two renders, "RazorRender" at index 1 and
            // "PdfRender" at index 2. Both parameters are typed IRender, so swapping the indices
            // would hand each render to the other parameter without any type error.
            ContextRegistrations.RegisterNamed<PdfTemplateProcessor>(ctx, "PdfTemplateProcessor")
                .BindConstructorArg<ITemplateManager>(0).ToRegistered("TemplateManager")
                .BindConstructorArg<IRender>(1).ToRegistered("RazorRender")
                .BindConstructorArg<IRender>(2).ToRegistered("PdfRender");


            // The single IEnumerable<Type> constructor argument is bound by type, not by index.
            // The array lists the four types passed to the Razor render.
            ContextRegistrations.RegisterNamed<RazorRender>(ctx, "RazorRender")
                .BindConstructorArg<IEnumerable<Type>>().ToValue(new[]
                {
                    typeof(TransferOrderDto),
                    typeof(ProductDto),
                    typeof(ObjectWithIdDto),
                    typeof(XmlHelperExtensions)
                });

            // The settings provider is an inline definition, so only this render uses it. It reads
            // "VREP_SETTINGS" through the same "ModuleSettingDao" and "SettingsCache" as
            // "NotificationSettingsProvider", with a fixed TokenServerSettingsDto as its default
            // settings.
            ContextRegistrations.RegisterNamed<ServerHtmlToPdfRender>(ctx, "PdfRender")
                .BindConstructorArg<TokenServerSettingsProvider>().ToInlineDefinition<TokenServerSettingsProvider>(def =>
                {
                    def
                    .BindConstructorArg<IModuleSettingDao>().ToRegistered("ModuleSettingDao")
                    .BindProperty(x => x.SettingsKey).ToValue("VREP_SETTINGS")
                    .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                    .BindProperty(x => x.DefaultSettings).ToValue(
                        new TokenServerSettingsDto
                        {
                            TokenServer = "http://localhost:33371/"
                        });
                });


            // Registered without AsPrototype, so under Spring's default singleton scope every
            // mapping that names it and "RealXmlSerializerCombinedDataAdapter" share one instance.
            ContextRegistrations.RegisterNamed<XmlSerializerDataAdapterV2>(ctx, "XmlSerializerDataAdapterV2");
        }
    }


}
