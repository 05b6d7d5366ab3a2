/*
 * Renders an email template into a subject and body, then sends them through the mobile proxy's
 * "Sync/SendEmail" REST call. The result is true only when rendering succeeds, a proxy is created
 * and the REST call itself returns true. SendEmail renders a named template against a data object.
 * SendEmailRenderFromMS first collects placeholder values from the database queries configured
 * under "Contract" for the given template, then renders the template DTO with them. Both methods
 * catch every exception, log it and return false, so callers never see a throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welvolor.Dalnetix.Common;
using Dalnetix.ModuleSettings;
using dalnetix.Notifications.Emails;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Templates;
using TelsaVio.Client.Win.Base.Services;
using Serilog;
using WebClient.Mobile.Queries.Sync;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    
    public static class EmailSender
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(EmailSender));

        /// <summary>
        /// A failed render or a null proxy returns false before anything is sent. The REST call
        /// here is the synchronous CallRestService, so its bool is returned directly. This query
        /// sets no Cc.
        /// </summary>
        public static async Task<bool> SendEmail(string template, object data, string from, string to,
            List<string> replyTo,
            List<string> bcc = null, List<Guid> binaryDataAttachments = null)
        {
            try
            {
                string subject;
                string body;
                if (!EmailHelper.Render(template, data, out subject, out body))
                {
                    return false;
                }

                var mp = await MobileProxy.Create(default).ConfigureAwait(false);
                if (mp == null)
                {
                    return false;
                }

                Log.Information("Sending email");
                return mp.CallRestService<bool>("Sync/SendEmail", new SendEmailQuery()
                {
                    Attachments = binaryDataAttachments,
                    Bcc = bcc,
                    Body = body,
                    From = from,
                    Subject = subject,
                    ReplyTo = replyTo,
                    To = to
                });
            }
            catch (Exception ex)
            {
                // Any failure in rendering, proxy creation or the REST call ends here, and the
                // caller only sees false.
                Log.Error(ex, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// dataId is bound to the query parameter named parameterName as a Guid for every
        /// placeholder query. Callers can also pass cc and extra placeholders.
        /// </summary>
        public static async Task<bool> SendEmailRenderFromMS(PrintTemplateDto emailTemplate, Guid dataId, string parameterName, string from, string to,
            List<string> replyTo,
            List<string> bcc = null, List<Guid> binaryDataAttachments = null, List<string> cc = null, Dictionary<string, object> additionalPlaceholders = null)
        {
            try
            {
                // Caller-supplied placeholders go in first. Query results are only added for keys
                // that are still missing, so the caller's values win over database values.
                var obj = new ObjectDictionarySerializableWrapper { ObjectDictionary = additionalPlaceholders ?? new Dictionary<string, object>() };
                var textReplacements = new Dictionary<string, string>();
                // Keeps Email-kind assignments whose query returns placeholder values and that
                // target this template or no template at all. OrderBy(!HasValue) sorts false
                // before true, so template-specific queries run before global ones. Example: if
                // both a specific query and a global query yield "Name", the specific value is
                // kept.
                var databaseQueries = AppSession.Instance.PrintTemplateSettingsProvider.Settings.TemplatesToQueryAssignment["Contract"]
                    .Where(i => i.TemplateAssignmentKind == PrintTemplateSettingDto.TemplateAssignmentKind.Email
                                && (!i.TemplateId.HasValue || i.TemplateId == emailTemplate.Id)
                                && i.DatabaseQuery.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.PlaceholderValues)
                    .OrderBy(i => !i.TemplateId.HasValue)
                    .Select(i => i.DatabaseQuery).ToList();
                var queryParameters = new Dictionary<string, Tuple<Type, object>>{
                    {parameterName, new Tuple<Type, object>(typeof(Guid), dataId)}
                };
                foreach (var databaseQuery in databaseQueries)
                {
                    // Each row gives a placeholder, its formatted value and optionally a text in
                    // the template to be replaced by that placeholder.
                    foreach (var p in AppSession.Instance.SQLRunnerDao.ToList<Dalnetix.Common.Domain.PlaceholderValueWithReplace>(databaseQuery.Sql, queryParameters).ToList())
                    {
                        if (!obj.ObjectDictionary.ContainsKey(p.Placeholder))
                        {
                            obj.ObjectDictionary.Add(p.Placeholder, p.FormatedValue());
                        }

                        // Maps the template text to replace onto the placeholder name. As with the
                        // values, the first query to supply a key wins.
                        if (!String.IsNullOrEmpty(p.PlaceholderToReplace) && !textReplacements.ContainsKey(p.PlaceholderToReplace))
                        {
                            textReplacements.Add(p.PlaceholderToReplace, p.Placeholder);
                        }
                    }
                }

                string subject;
                string body;

                // The replacement map travels inside the template manager, and the collected
                // values go in the wrapper, so rendering sees both.
                if (!EmailHelper.RenderInternal(new DalnetixSLReplaceTemplateManager() { EmailTemplate = emailTemplate, TemplateTextReplacements = textReplacements }, new RealTemplateDataAdapterFactory(), emailTemplate.Name, obj, out subject, out body))
                {
                    return false;
                }

                var mp = await MobileProxy.Create(default).ConfigureAwait(false);
                if (mp == null)
                {
                    return false;
                }

                Log.Information("Sending email");
                // Unlike SendEmail, this call is awaited asynchronously and includes Cc.
                return await mp.CallRestServiceAsync<bool>("Sync/SendEmail", new SendEmailQuery()
                {
                    Attachments = binaryDataAttachments,
                    Cc = cc,
                    Bcc = bcc,
                    Body = body,
                    From = from,
                    Subject = subject,
                    ReplyTo = replyTo,
                    To = to
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                return false;
            }
        }
    }
}
