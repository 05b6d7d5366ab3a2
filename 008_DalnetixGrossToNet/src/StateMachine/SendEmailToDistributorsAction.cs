/*
 * Emails tender-type discount exports to the distributors configured in settings, and hands every
 * other discount type to SendEmailInternal. InnerExecuteAsync picks an email template from the
 * discount type and calls SendEmail. SendEmail loads a detailed clone of the discount and gathers
 * the owner's manager addresses. It then walks the distributors configured in DistributorsEmails.
 * A distributor with institutions on the discount gets an export attachment. For ACCB_TENDER, a
 * distributor without any can instead get a separate notice listing institution codes, when
 * InformUnusedDistributors is set. Subclasses reuse SendEmail with their own template and ending
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.Notification;
using Welvolor.Notification.Dto;
using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Settings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.TOrder.Dao.Contract;
using Serilog;
using Spring.Transaction.Interceptor;

namespace Dalnetix.GrossToNet.StateMachine;

public class SendEmailToDistributorsAction : DalnetixAction<G2NProcess>
{
    private static readonly ILogger Log = Serilog.Log.ForContext<SendEmailToDistributorsAction>();

    public ISecurityService SecurityService { get; set; }

    public IG2NService G2NService { get; set; }

    public IManageOrgStructureService ManageOrgStructureService { get; set; }

    public INotification Notification { get; set; }

    /// <summary>
    /// Receives every discount whose type key is outside the tender list in SendEmail, called with
    /// a null second argument.
    /// </summary>
    public DalnetixAction<G2NProcess> SendEmailInternal { get; set; }

    public SendEmailToDistributorsActionSettingProvider ModuleSettingsProvider { get; set; }

    public IDistributorInstitutionCodeDao DistributorInstitutionCodeDao { get; set; }

    [Transaction]
    protected override async Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
    {
        var emailExtension = "";

        // A type key without a configured suffix leaves the suffix empty, so the bare template
        // name is used; a suffix "_A" yields "G2N_SendEmailToDistributorsAction_EmailTemplate_A".
        if (ModuleSettingsProvider.Settings.EmailTemplateSuffixByG2NType.TryGetValue(context.G2NDiscount.Type.Key, out var emailTemplateExt))
        {
            emailExtension = emailTemplateExt;
        }

        return await SendEmail(context, ModuleSettingsProvider.Settings.AttachmentTemplateId, ct, "G2N_SendEmailToDistributorsAction_EmailTemplate" + emailExtension).ConfigureAwait(false);
    }

    protected async Task<IActionResult> SendEmail(G2NProcess context, Guid printTemplateId, CancellationToken ct, string emailTemplateOverride = null, bool ending = false)
    {
        // The Items and DistributorInstitutions reassignments below are made on the loaded clone,
        // while Done and Fail are given the context's own discount.
        var clone = context.G2NDiscount.Clone();

        var g2nLoaded = G2NService.PopulateDetail(clone, true, true);

        var tenderApplicableStates = new[] { "B_SNIZ_CENA", "ACCB_TENDER", "DORRILOR_TENDER", "GLENSKB_SNIZ_CENA" };

        // Any other type returns straight from the delegated action, so no distributor mail,
        // manager lookup or export happens here.
        if (!tenderApplicableStates.Contains(g2nLoaded.Type.Key))
        {
            return await SendEmailInternal.ExecuteAsync(context, null, ct).ConfigureAwait(false);
        }

        // Manazer
        string manEmails = null;
        Dalnetix.Common.Service.Contract.Dto.AttachmentDto attachment;

        // manEmails stays null when there is no owner or no manager. Each manager adds a
        // ';'-separated segment, and a null email becomes an empty segment. For example, "a@x",
        // null and "b@x" give "a@x;;b@x", which the later split with RemoveEmptyEntries turns into
        // two addresses.
        if (g2nLoaded?.Owner != null)
        {
            var managerIds = ManageOrgStructureService.FindManagers(g2nLoaded.Owner.PersonId, true);

            if (managerIds != null && managerIds.Any())
            {
                foreach (var manId in managerIds)
                {
                    var managerDto = ManageOrgStructureService.GetEmployee(null, null, manId);
                    manEmails += (manEmails != null ? ";" : "") + (managerDto.Email ?? "");
                }
            }
        }

        //for ending act, only discount items without end date or ending in actual date are required
        if (ending)
        {
            // An item is kept when it has no end date, or when the discount has an end date and
            // the item ends on that same calendar day; if the discount itself has no ValidTo, only
            // open-ended items survive.
            g2nLoaded.Items = g2nLoaded.Items.Where(x => x.ValidTo is null || (g2nLoaded.ValidTo is { } && x.ValidTo.Value.Date == g2nLoaded.ValidTo.Value.Date)).ToList();
        }

        // The loop runs over distributors configured in settings, not over those on the discount,
        // so a distributor missing from DistributorsEmails is never mailed.
        var distributorIds = ModuleSettingsProvider.Settings.DistributorsEmails.Keys.ToList();
        // A separate copy is needed because g2nLoaded.DistributorInstitutions is overwritten on
        // every iteration; filtering this copy lets each distributor see the full original list.
        var distributorInstitutions = new List<G2NDiscountDistribInstDto>(g2nLoaded.DistributorInstitutions);

        foreach (var distributorId in distributorIds)
        {
            var distributorInsts = distributorInstitutions.Where(x => x.DistributorId == distributorId).ToList();

            if (distributorInsts.Any())
            {
                var notificationEvent = (EmailNotificationEvent)Notification.GetEvent("G2N_SendEmailToDistributorsAction");

                if (!string.IsNullOrEmpty(emailTemplateOverride))
                {
                    notificationEvent.Template = emailTemplateOverride;
                }

                // Narrowing here makes both the export and the DispName log value cover only this
                // distributor's institutions.
                g2nLoaded.DistributorInstitutions = distributorInsts;

                try
                {
                    // A failed export logs and returns Fail at once: distributors already
                    // processed have been notified, and the remaining ones are skipped.
                    attachment = G2NService.Export(g2nLoaded, printTemplateId);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, ex.Message);
                    return Fail(context.G2NDiscount);
                }

                notificationEvent.Attachments = new[]
                {
                    new AttachmentDto
                    {
                        ContentType = "application/vnd.ms-excel",
                        Data = attachment.Data,
                        Name = attachment.Name
                    }
                };
                // To is rebuilt for each distributor, starting from SendTo, or empty when that
                // setting is null. Manager addresses follow, then the distributor's own addresses.
                notificationEvent.To = new List<EmailAddress>(ModuleSettingsProvider.Settings.SendTo?.Select(x => EmailAddress.Create(x)) ?? Enumerable.Empty<EmailAddress>());
                // Each manager address is added only when it does not exactly match an address
                // already in SendTo.
                foreach (var manEmail in (manEmails ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Where(m => !notificationEvent.To.Any(x => x.Address.Equals(m))))
                {
                    notificationEvent.To.Add(manEmail.ToEmail());
                }

                // The indexer cannot miss because distributorId was taken from this dictionary's
                // keys. These addresses are appended with no duplicate check against earlier
                // entries.
                foreach (var email in ModuleSettingsProvider.Settings.DistributorsEmails[distributorId])
                {
                    notificationEvent.To.Add(email.ToEmail());
                }

                notificationEvent.ReplyTo = new List<EmailAddress> { g2nLoaded.Owner?.Email.ToEmail() };
                // Either entry can be null when the discount has no owner or the Bcc setting is empty.
                notificationEvent.Bcc = new List<EmailAddress> { g2nLoaded.Owner?.Email.ToEmail(), ModuleSettingsProvider.Settings.Bcc?.ToEmail() };

                var logData = new
                {
                    DispName = string.Join(", ", g2nLoaded.DistributorInstitutions.Select(x => x.CodeDto?.Institution?.Name).Distinct().ToList()),
                    G2NState = g2nLoaded.State.Name,
                    G2NType = g2nLoaded.Type.Name,
                    G2NName = g2nLoaded.Name,
                    G2NCode = g2nLoaded.Number
                };

                Log.Information("Sending notification To={To} Bcc={Bcc}", string.Join(";", notificationEvent.To), string.Join(";", notificationEvent.Bcc));

                Notification.Notify(notificationEvent, logData);
            }
            else if (ModuleSettingsProvider.Settings.InformUnusedDistributors && g2nLoaded.Type.Key == "ACCB_TENDER")
            {
                // This branch runs only for a distributor with no institutions on the discount. It
                // collects the distinct institution ids across all distributors' entries, skipping
                // entries without a CodeDto or institution id.
                var distribInstInG2N = distributorInstitutions
                    .Where(x =>
                        x.CodeDto is { Institution.Id: { } })
                    .Select(x => x.CodeDto.Institution.Id)
                    .Distinct()
                    .ToList();

                // An empty result from this lookup by distributor, institution ids and
                // RozhodneDatum means no notice is sent to this distributor.
                var codes = DistributorInstitutionCodeDao.GetListForInstitutions(distributorId, distribInstInG2N, g2nLoaded.RozhodneDatum);

                if (codes.Any())
                {
                    // This notice uses its own event as fetched. Neither emailTemplateOverride nor
                    // an attachment is applied to it.
                    var notificationEvent = (EmailNotificationEvent)Notification.GetEvent("G2N_SendEmailToNonUsedDistributorsAction");

                    // The recipient list is built as in the export branch: SendTo, then manager
                    // addresses not already present, then the distributor's configured addresses.
                    notificationEvent.To = new List<EmailAddress>(ModuleSettingsProvider.Settings.SendTo?.Select(x => EmailAddress.Create(x)) ?? Enumerable.Empty<EmailAddress>());
                    foreach (var manEmail in (manEmails ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Where(m => !notificationEvent.To.Any(x => x.Address.Equals(m))))
                    {
                        notificationEvent.To.Add(manEmail.ToEmail());
                    }

                    foreach (var email in ModuleSettingsProvider.Settings.DistributorsEmails[distributorId])
                    {
                        notificationEvent.To.Add(email.ToEmail());
                    }

                    notificationEvent.ReplyTo = new List<EmailAddress> { g2nLoaded.Owner?.Email.ToEmail() };
                    notificationEvent.Bcc = new List<EmailAddress> { g2nLoaded.Owner?.Email.ToEmail(), ModuleSettingsProvider.Settings.Bcc?.ToEmail() };

                    // UsedMedicaments is read from clone.Items rather than g2nLoaded.Items and
                    // lists only tender-applicable products.
                    var logData = new
                    {
                        NonUsedInstitutions = codes.Select(x => new
                        {
                            DispName = x.Institution.Name,
                            CustomerCode = x.CustomerCode,
                            Formular = x.Institution.Address.PrintName
                        }),
                        UsedMedicaments = clone.Items.Where(x => x.IsTenderApplicable).Select(x => new { Name = x.Product.Name, Sukl = x.Product.Sukl }).ToList(),
                        G2NState = g2nLoaded.State.Name,
                        G2NType = g2nLoaded.Type.Name,
                        G2NName = g2nLoaded.Name,
                        G2NCode = g2nLoaded.Number
                    };

                    Log.Information("Sending notification To={To} Bcc={Bcc}", string.Join(";", notificationEvent.To), string.Join(";", notificationEvent.Bcc));

                    Notification.Notify(notificationEvent, logData);
                }
            }
        }

        // Reached after every configured distributor has been handled, including when none had
        // institutions or codes and nothing was sent.
        return Done(context.G2NDiscount);
    }
}
