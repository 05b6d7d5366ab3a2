/*
 * Exports a contract's SYTEVIA form and emails it. The service prepares a form file on disk and
 * returns the email template and the To address (folderAssociation). The file is compressed,
 * stored as a contract attachment and then deleted from disk. Unless SendEmails is false, the body
 * is rendered from the template with placeholder values from dataset queries and sent with the
 * stored attachment. Each failure path returns a Failed result whose messages carry an "error|"
 * prefix, and a failed send also removes the attachment just saved.
 */
#region Using directives

using Welvolor.Helper.Compression;
using Welvolor.StateMachine;
using Welvolor.Templates;
using dalnetix.Notifications.Emails;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using NHibernate;
using NHibernate.Linq;
using Dalnetix.SYTEVIA.Service.Settings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Contract.Service.Dto;

#endregion

namespace Dalnetix.Contract.Service.StateMachine
{
    public class SyteviaExportAction : ContractAction
    {
        #region Spring stuff

        public IJOIContractService SYTEVIAContractService { get; set; }

        public SyteviaSettingsProvider SyteviaSettingsProvider { get; set; }

        public Common.Service.Settings.ValidationTranslationSettingsProvider ValidationTranslationSettingsProvider { get; set; }

        public Dalnetix.Contract.Service.Contract.IContractService ContractService { get; set; }

        public PrintTemplateSettingsProvider PrintTemplateSettingsProvider { get; set; }

        public ISQLRunnerDao SQLRunnerDao { get; set; }

        public Security.Service.Contract.ISecurityService SecurityService { get; set; }

        public Common.Dao.Contract.IBinaryDataDao BinaryDataDao { get; set; }
        #endregion

        /// <summary>
        /// Nothing here changes _sendEmails, so emails go out unless a subclass overrides
        /// SendEmails.
        /// </summary>
        private bool _sendEmails = true;

        protected virtual bool SendEmails
        {
            get
            {
                return _sendEmails;
            }
        }

        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default(CancellationToken))
        {
            var messages = new List<string>();
            Common.Service.Contract.Dto.PrintTemplateDto emailTemplate;
            var syteviaModuleSettings = SyteviaSettingsProvider.Settings;

            Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();
            string formFileFullPath, folderAssociation;
            // Errors come back keyed by translation key, with their format arguments as values.
            // folderAssociation later becomes the email's To address.
            formFileFullPath = SYTEVIAContractService.PrepareSyteviaExport(context.Contract.Id, context.Contract.Person.Id, context.FromState.Id, context.Contract.Type.Id, null, out emailTemplate, out folderAssociation, out errors);

            // The action fails here only when no path was returned and errors exist. A null path
            // with an empty error map continues, and ReadAllBytes then throws, which the catch
            // below reports as a failure.
            if (formFileFullPath == null && errors.Count > 0)
            {
                foreach (var error in errors)
                {
                    var format = ValidationTranslationSettingsProvider.Settings.GetString(error.Key) ?? error.Key;
                    // Each error's value list supplies the format arguments. For example, a
                    // translated format "Field {0} is empty" with values ["Name"] yields
                    // "error|Field Name is empty". An untranslated key is used as the format
                    // itself.
                    var errorMessage = string.Format(format, error.Value.ToArray<object>());
                    messages.Add($"error|{errorMessage}");
                }

                return Task.FromResult((IActionResult)new ActionResult
                {
                    State = ResultState.Failed,
                    Messages = messages
                });
            }

            byte[] formFileBytes;
            try
            {
                formFileBytes = File.ReadAllBytes(formFileFullPath);
            }
            catch (Exception eee)
            {
                messages.Add($"error|{eee.Message}");
                return Task.FromResult((IActionResult)new ActionResult
                {
                    State = ResultState.Failed,
                    Messages = messages
                });
            }

            #region Save form
            // The attachment stores the zipped bytes under the file's own name. Its BinaryDataId
            // is what the email attaches later.
            var saveFormRes = ContractService.SaveCoAttachment(context.Contract.Id, Path.GetFileName(formFileFullPath), ZipHelper.Compress(formFileBytes));
            if (saveFormRes.Result == Core.Dto.OperationResultDto.OpResult.Fail)
            {
                var errorMeassage = string.Join(Environment.NewLine, saveFormRes.ErrorMessages);
                messages.Add($"error|{errorMeassage}");
                return Task.FromResult((IActionResult)new ActionResult
                {
                    State = ResultState.Failed,
                    Messages = messages
                });
            }

            Guid? binaryDataIdToDelete = saveFormRes.Data.BinaryDataId;
            #endregion
            #region Delete form from server
            // The file is removed only after the attachment has been saved, so the bytes already
            // exist in storage. A delete failure still fails the action, and the saved attachment
            // remains.
            try
            {
                if (File.Exists(formFileFullPath))
                {
                    File.Delete(formFileFullPath);
                }
            }
            catch (Exception deleteException)
            {
                messages.Add($"error|{deleteException.Message}");
                return Task.FromResult((IActionResult)new ActionResult
                {
                    State = ResultState.Failed,
                    Messages = messages
                });
            }
            #endregion

            #region Load Template And Send
            // With SendEmails false, the action finishes successfully here, after the attachment
            // is stored and the file is removed.
            if (!SendEmails)
                return Task.FromResult(AbstractAction.Done(context.Contract));

            object data = null;

            var placeholderValues = new List<PlaceholderValueWithReplace>();
            var databaseQueries = new List<PrintTemplateSettingDto.DatabaseQuery>();

            // Only Email-kind assignments under "Contract" are run, and only those that are
            // unbound or bound to this email template and whose query returns a dataset.
            databaseQueries = PrintTemplateSettingsProvider.Settings.TemplatesToQueryAssignment["Contract"].Where(i =>
                    i.TemplateAssignmentKind == PrintTemplateSettingDto.TemplateAssignmentKind.Email && (!i.TemplateId.HasValue || i.TemplateId == emailTemplate.Id))
                .Select(i => i.DatabaseQuery)
                .Where(i => i.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.Dataset)
                .ToList();

            Dictionary<string, Tuple<Type, object>> parameters = new Dictionary<string, Tuple<Type, object>>();
            var paramVal = new Tuple<Type, object>(typeof(Guid), context.Contract.Id);
            // Every query receives the contract id as its @contractId parameter.
            parameters.Add($"@contractId", paramVal);
            // Each pass replaces placeholderValues and data, so only the last query's rows reach
            // the renderer and the replacement map. With no queries, data stays null and the map
            // is empty.
            foreach (var dbToQuery in databaseQueries)
            {
                placeholderValues = SQLRunnerDao.ToList<PlaceholderValueWithReplace>(dbToQuery.Sql, parameters).ToList();

                // Duplicate Placeholder values among the rows make ToDictionary throw.
                var placeholderValuesDict = placeholderValues.ToDictionary(v => v.Placeholder,
                    v => (object)v.FormatedValue());
                var odw = new ObjectDictionarySerializableWrapper()
                {
                    ObjectDictionary = placeholderValuesDict
                };
                data = odw;
            }

            // The replacement map pairs each row's PlaceholderToReplace with its Placeholder key
            // in data. Rendering fills the subject and body used for sending.
            EmailHelper.RenderInternal(
                new DalnetixSLReplaceTemplateManager()
                {
                    EmailTemplate = emailTemplate,
                    TemplateTextReplacements = placeholderValues.ToDictionary(
                        v => v.PlaceholderToReplace,
                        v => v.Placeholder)
                }, new RealTemplateDataAdapterFactory()
                , emailTemplate.Name, data,
                out string subject, out string messageText);


            var emailFrom = syteviaModuleSettings.EmailFrom;
            var emailReplyTo = new List<string>
                { syteviaModuleSettings.EmailReplyTo };
            var emailTo = folderAssociation;
            var bsc = syteviaModuleSettings.Bcc;
            // A null BinaryDataId sends the email with no attachments.
            var attachmentIds = binaryDataIdToDelete == null ? new List<Guid>() : new List<Guid>
                { binaryDataIdToDelete.Value };

            var sent = EmailHelper.Send(subject, messageText, emailFrom, emailReplyTo, emailTo, bsc, attachmentIds, SecurityService.CurrentUser.Id);

            if (!sent)
            {
                // On a failed send, the saved attachment is deleted, passing its binary data id. A
                // null result Id leaves it in place.
                if (saveFormRes.Id is not null)
                {
                    ContractService.DeleteCoAttachment(saveFormRes.Id.Value, binaryDataIdToDelete);
                }

                // A missing translation falls back to a fixed English message.
                var e = ValidationTranslationSettingsProvider.Settings.GetString("ErrUnableToSendEmail") ?? "Error sending email";
                messages.Add($"error|{e}");
                return Task.FromResult((IActionResult)new ActionResult
                {
                    State = ResultState.Failed,
                    Messages = messages
                });
            }

            #endregion

            return Task.FromResult(AbstractAction.Done(context.Contract));
        }
    }
}
