/*
 * Sends a notification email about a discount, with an Excel export of it attached. It loads the
 * discount's detail and export through G2NService, finds the owner's managers through
 * ManageOrgStructureService and builds the recipient list from m_params and from the per-step
 * module settings. Notification then sends it with a small model for the template. If the detail
 * load or the export throws, no email is sent and the action fails.
 */
using Welvolor.Notification;
using Welvolor.StateMachine;
using Dalnetix.Security.Service.Contract;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.StateMachine;
using Spring.Transaction.Interceptor;
using Serilog;
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class SendEmailInternalAction : DalnetixAction<G2NProcess>
    {
        public ISecurityService SecurityService { get; set; }
        public IG2NService G2NService { get; set; }
        public IManageOrgStructureService ManageOrgStructureService { get; set; }
        public INotification Notification { get; set; }


        /// <summary>
        /// Export template used to produce the attached file.
        /// </summary>
        private Guid AttachmentTemplateId = new Guid("C24018AC-341B-4EEE-8050-1A96D25750F1");
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SendEmailInternalAction));
        

        [Transaction]
        protected override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
            // Detail loading and export work on the Clone result, while the Done result at the end
            // carries context.G2NDiscount.
            var gd = context.G2NDiscount.Clone();
            Dalnetix.Common.Service.Contract.Dto.AttachmentDto attachment;
            try
            {
                gd = G2NService.PopulateDetail(gd, true, true, true);
                // Inside the try, so an export error is logged and turned into Fail instead of
                // being thrown.
                attachment = G2NService.Export(gd, AttachmentTemplateId);
            }
            catch (Exception x)
            {

                Log.Error(x, x.Message);
                return Task.FromResult(AbstractAction.Fail(gd));
            }

            // The event object from GetEvent is cast directly; its To list is replaced below on
            // every run.
            var ev = (EmailNotificationEvent)Notification.GetEvent("G2N_SendEmailInternalAction");

            //najdi nadrizeneho
            string supEmail = null;

            // Without an owner, supEmail stays null and no superior is added later.
            if (gd?.Owner != null)
            {
                var sups = ManageOrgStructureService.FindManagers(gd.Owner.PersonId, true);

                if (sups != null)
                {
                    if (sups.Any())
                    {
                        foreach (var item in sups)
                        {
                            var u = ManageOrgStructureService.GetEmployee(null, personid: item);
                            // Joins the manager emails with ';'. For example, emails a and b give
                            // "a;b". A manager with no email adds an empty entry, which the later
                            // Split with RemoveEmptyEntries drops.
                            supEmail = supEmail + (supEmail == null ? "" : ";") + (u.Email ?? "");
                        }
                    }
                }
            }


            ev.To = new List<EmailAddress>();
            // Settings are looked up by m_params, so a step name can carry both its built-in
            // meaning and configured flags.
            var settings = m_params != null && G2NService.GetG2NModuleSettings().EmailTemplatesForStateShifts.ContainsKey(m_params)
                ? G2NService.GetG2NModuleSettings().EmailTemplatesForStateShifts[m_params]
                : null;

            if (settings != null && !string.IsNullOrEmpty(settings.TemplateName))
            {
                ev.Template = settings.TemplateName;
            }

            if (m_params == "SUPERIOR" || (settings != null && settings.Superior))
            {
                if (!string.IsNullOrEmpty(supEmail))
                {
                    foreach (var s in supEmail.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        ev.To.Add(s.ToEmail());
                }
            }
            // A null m_params sends to the owner by default.
            if (m_params == "OWNER" || m_params == null || (settings != null && settings.Owner))
            {
                if (gd != null)
                {
                    if (gd.Owner?.Email != null)
                    {
                        ev.To.Add(gd.Owner.Email.ToEmail());
                    }
                }
            }
            // "OWNER&SUP" adds the superiors and then the owner.
            if (m_params == "OWNER&SUP")
            {
                if (!string.IsNullOrEmpty(supEmail))
                {
                    foreach (var s in supEmail.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        ev.To.Add(s.ToEmail());
                }

                if (gd != null)
                {
                    if (gd.Owner?.Email != null)
                    {
                        ev.To.Add(gd.Owner.Email.ToEmail());
                    }
                }
            }

            // Any m_params containing '@' is read as a list of addresses separated by ':', and
            // each part becomes one recipient.
            if (m_params != null && m_params.Contains("@"))
            {
                var list = m_params.Split(':');
                foreach (var item in list)
                {
                    ev.To.Add(item.ToEmail());
                }
            }

            if (settings != null && !string.IsNullOrEmpty(settings.ExplicitTo))
            {
                // ExplicitTo uses ';' as its separator, and empty parts are kept here.
                var list = settings.ExplicitTo.Split(';');
                foreach (var item in list)
                {
                    ev.To.Add(item.ToEmail());
                }
            }
            // Every notification also gets a fixed Bcc recipient.
            ev.Bcc = new List<EmailAddress> { "audit.copy@mail.example".ToEmail() };

            ev.Attachments = new Welvolor.Notification.Dto.AttachmentDto[]
            {
                new Welvolor.Notification.Dto.AttachmentDto
                {
                    ContentType = "application/vnd.ms-excel",
                    Data = attachment.Data,
                    Name = attachment.Name
                }
            };

            var model = new
            {
                Institutions = gd != null
                    ? string.Join(", ", gd.DistributorInstitutions.Select(x => x.CodeDto?.Institution?.Name).Distinct().ToList())
                    : "",
                State = gd?.State?.Name,
                AppTypeName = gd?.Type.Name,
                AppName = gd?.Name,
                AppNumber = gd?.Number
            };

            Log.Information("Sending notification To={To} Bcc={Bcc}", string.Join(";", ev.To), string.Join(";", ev.Bcc));
            Notification.Notify(ev, model);

            return Task.FromResult(AbstractAction.Done(context.G2NDiscount));
        }

    }
}
