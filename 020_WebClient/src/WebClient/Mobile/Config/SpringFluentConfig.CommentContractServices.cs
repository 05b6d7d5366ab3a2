/*
 * Registers named objects for the comment and contract services in a Spring.NET application
 * context, wiring each one's properties or constructor arguments to other objects by their
 * registered names. Init_services_comment registers an HTML sanitizer, built by
 * BuildCommentSanitizer, and a CommentService that receives it. Init_services_contract registers a
 * print helper, ContractService with its settings providers and a nested resolver, and
 * ContractNoteService. All links between objects are name strings, so a renamed registration
 * silently breaks wiring.
 */
using Spring.FluentContext.BuildingStages.Objects;
using Spring.FluentContext.Definitions;
using Ganss.Xss;
using HtmlAgilityPack;
using System.Collections.Generic;
using Dalnetix.Common.Service;
using Dalnetix.Contract.Service;
using Dalnetix.Templates.Service;
using Dalnetix.Warehouse.Service;
using Spring.FluentContext;
using Spring.Context;
using Spring.Context.Support;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Common.Business;
using Dalnetix.Common.Business.Settings;
using Dalnetix.ModuleSettings;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Contract.StateMachine;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {

        /// <summary>
        /// The name given to the sanitizer here must match the ToRegistered name used for
        /// CommentService's Sanitizer property.
        /// </summary>
        public static void Init_services_comment(AbstractApplicationContext ctx)
        {
            // The container gets this instance by calling BuildCommentSanitizer instead of a
            // constructor, so the whitelist setup below applies to it.
            ctx.RegisterNamed<HtmlSanitizer>("CommentHtmlSanitizer").UseStaticFactoryMethod(BuildCommentSanitizer);

            ctx.RegisterNamed<CommentService>("CommentService")
                .BindProperty(x => x.CommentDao).ToRegistered("CommentDao")
                .BindProperty(x => x.CommentHistoryDao).ToRegistered("CommentHistoryDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.AuditService).ToRegistered("AuditService")
                .BindProperty(x => x.Sanitizer).ToRegistered("CommentHtmlSanitizer");
        }

        /// <summary>
        /// Each allowed set is cleared before it is filled, so the library defaults are replaced
        /// and only the listed entries remain.
        /// </summary>
        public static HtmlSanitizer BuildCommentSanitizer()
        {
            var sanitizer = new HtmlSanitizer();

            sanitizer.AllowedTags.Clear();
            // Tags outside this list, such as img or div, are not kept in the output.
            foreach (var tag in new[] { "p", "br", "span", "strong", "b", "em", "i", "u", "s", "sub", "sup", "ul", "ol", "li", "blockquote", "a", "code", "pre" })
                sanitizer.AllowedTags.Add(tag);

            sanitizer.AllowedAttributes.Clear();
            // These attributes are allowed on any kept tag, not just on links.
            sanitizer.AllowedAttributes.Add("href");
            sanitizer.AllowedAttributes.Add("title");
            sanitizer.AllowedAttributes.Add("style");

            sanitizer.AllowedCssProperties.Clear();
            // Style values are cut down to these properties; for example
            // style="color:red;font-size:40px" keeps only color:red.
            foreach (var prop in new[] { "color", "background-color", "text-align", "text-decoration" })
                sanitizer.AllowedCssProperties.Add(prop);

            sanitizer.AllowedSchemes.Clear();
            // URL attributes such as href must use one of these schemes, so a javascript: link
            // does not pass.
            foreach (var scheme in new[] { "http", "https", "mailto" })
                sanitizer.AllowedSchemes.Add(scheme);

            // Runs on each node after filtering, so rel and target are added even though neither
            // is in AllowedAttributes, and any values they had are overwritten.
            sanitizer.PostProcessNode += (sender, e) =>
            {
                if (e.Node is HtmlNode node && node.Name == "a")
                {
                    node.SetAttributeValue("rel", "noopener noreferrer");
                    node.SetAttributeValue("target", "_blank");
                }
            };

            return sanitizer;
        }

        public static void Init_services_contract(Spring.Context.IConfigurableApplicationContext ctx)
        {
            // Constructor arguments are bound by index, so 0 to 3 must follow the PrintHelper
            // constructor's parameter order.
            ctx.RegisterNamed<PrintHelper>("ContractPrintHelper").BindConstructorArg(0).ToRegistered("ContractDao")
                                                                .BindConstructorArg(1).ToRegistered("WorkplaceDao")
                                                                .BindConstructorArg(2).ToRegistered("InstitutionDao")
                                                                .BindConstructorArg(3).ToRegistered("DfValueDao");

            // CustomReplacersResolver gets an inline Resolver definition with no registered name
            // of its own; its single provider is an adapter fed by the
            // ContractCustomReplacersSettings object registered below.
            ctx.RegisterNamed<ContractService>("ContractService")
                .BindProperty(x => x.ContractDao).ToRegistered("ContractDao")
                .BindProperty(x => x.CoFieldDao).ToRegistered("CoFieldDao")
                .BindProperty(x => x.CoValueDao).ToRegistered("CoValueDao")
                .BindProperty(x => x.CoGroupBoxDao).ToRegistered("CoGroupBoxDao")
                .BindProperty(x => x.ContractTemplateDao).ToRegistered("ContractTemplateDao")
                .BindProperty(x => x.CostCenterDao).ToRegistered("CostCenterDao")
                .BindProperty(x => x.SettingsProvider).ToRegistered("ContractSettingsProvider")
                .BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.ExportService).ToRegistered("ExportService")
                .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                .BindProperty(x => x.StateMachine).ToRegistered("DalnetixStateMachine")
                .BindProperty(x => x.ModelPersistence).ToRegistered("ContractModelPersistence")
                .BindProperty(x => x.ProcessFactory).ToRegistered("ContractProcessFactory")
                .BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao")
                .BindProperty(x => x.CoAttachmentDao).ToRegistered("CoAttachmentDao")
                .BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao")
                .BindProperty(x => x.PrintTemplateDao).ToRegistered("PrintTemplateDao")
                .BindProperty(x => x.ContractCommissionDao).ToRegistered("ContractCommissionDao")
                .BindProperty(x => x.PrintHelper).ToRegistered("ContractPrintHelper")
                .BindProperty(x => x.CustomReplacersResolver)
                .To(Def.Object<Resolver>(x => x
                    .BindProperty(r => r.Name).ToValue("ContractCustomReplacersResolver")
                    .BindProperty(r => r.Providers).ToList<Dalnetix.Core.IConfigurationAdapter>(Def.Object<ModuleSettingsResourceAdapter>(a => a
                        .BindProperty(m => m.Settings).ToRegistered("ContractCustomReplacersSettings")))));

            // Shares ModuleSettingDao and SettingsCache with the string settings provider below.
            ctx.RegisterNamed<ContractSettingsProvider>("ContractSettingsProvider")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            // The default XML declares ContractCustomReplaceDictionaryBuilder as an empty generic
            // List of builders, and SettingsKey names the module setting this provider is tied to.
            ctx.RegisterNamed<StringSettingsProvider>("ContractCustomReplacersSettings")
                .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"">
        <object id=""ContractCustomReplaceDictionaryBuilder"" type=""System.Collections.Generic.List&lt;Dalnetix.Contract.Service.ICustomReplaceDictionaryBuilder>"" />
        </objects>")
                .BindProperty(x => x.SettingsKey).ToValue("CONTRACT_CUSTOM_REPLACERS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            // Only three dependencies are bound here, all by registered name.
            ctx.RegisterNamed<ContractNoteService>("ContractNoteService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
                .BindProperty(x => x.ContractNoteDao).ToRegistered("ContractNoteDao");
        }
    }
}
