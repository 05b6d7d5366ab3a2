using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.StateMachine;
using Serilog;
using System.Text.RegularExpressions;

namespace PRIVONOR.Eforms.Statemachine
{
    /// <summary>
    /// State machine action that reloads a form's attachments and passes each one whose name
    /// matches RegexPattern to EformService.SaveAttachment with a trailing true flag, logging each
    /// one as a deletion.
    /// </summary>
    public class DeleteAttachmentAction : DalnetixAction<FormProcess>
    {
        protected IEformService EformService { get; private set; }
        protected IFormValueProcessorFactory FormValueProcessor { get; set; }
        /// <summary>
        /// Null or empty means no filter, so every attachment of the form is processed.
        /// </summary>
        public string RegexPattern { get; set; }

        private static readonly ILogger Log = Serilog.Log.ForContext<DeleteAttachmentAction>();

        public DeleteAttachmentAction(IEformService eFormService, IFormValueProcessorFactory formValueProcessor)
        {
            this.EformService = eFormService;
        }
        /// <summary>
        /// A non-empty parameter string becomes the pattern; null or empty leaves any earlier
        /// pattern in place.
        /// </summary>
        public override void SetParams(string? parameters)
        {
            base.SetParams(parameters);
            if (!string.IsNullOrEmpty(parameters))
            {
                RegexPattern = parameters;
            }
        }
        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            var form = context.Form;
            // Replaces whatever list the form carried with the stored attachments, so the filter
            // checks stored names.
            form.Attachments = EformService.FindAttachments(form.Id).ToList();
            // An invalid pattern makes the Regex constructor throw ArgumentException before any
            // attachment is saved.
            Regex regex = string.IsNullOrEmpty(RegexPattern) ? null : new Regex(RegexPattern);
            // IsMatch finds the pattern anywhere in the name unless the pattern is anchored, so
            // "pdf" matches "a.pdf.bak".
            foreach(var attachment in form.Attachments.Where(attachment => regex == null || regex.IsMatch(attachment.Name)) ) {
                Log.Information("Deleting Attachment Id:'{attachmentId}' Contract Id:'{contractId}' Name:'{attachmentName}' as it matches regex:'{regexTemplate}'", attachment.Id, form.Id, attachment.Name, RegexPattern);
                EformService.SaveAttachment(attachment.Id, form.Id, attachment.Name, attachment.Data, attachment.FileName, true);
            }

            // All work runs synchronously, so a completed task wrapping Done(form) is returned.
            return Task.FromResult(Done(form));
        }
    }
}
