/*
 * Runs the same distributor mailing for the ending step, swapping in its own attachment template
 * and email template base name, and passes the ending flag so only qualifying items are exported.
 */
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Spring.Transaction.Interceptor;

namespace Dalnetix.GrossToNet.StateMachine;

public class SendEmailToDistributorsEndingAction : SendEmailToDistributorsAction
{
    [Transaction]
    protected override async Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
    {
        var emailExtension = "";

        if (ModuleSettingsProvider.Settings.EmailTemplateSuffixByG2NType.TryGetValue(context.G2NDiscount.Type.Key, out var emailTemplateExt))
        {
            emailExtension = emailTemplateExt;
        }

        // The type suffix is applied to the ending template name in the same way as in the base
        // action.
        return await SendEmail(context, ModuleSettingsProvider.Settings.AttachmentTemplateEndingId, ct, "G2N_SendEmailToDistributorsActionEnding_EmailTemplate" + emailExtension, true).ConfigureAwait(false);
    }
}
