/*
 * Cancels the signing envelope linked to a form, as a state-machine action. SetParams sets which
 * form field holds the envelope id and, optionally, the text of the cancel email. Execution reads
 * that field's stored values, takes the first non-empty one, and asks the API for the envelope's
 * status. It calls cancel only when the status is not "cancelled". The API client is built on
 * first use and kept in a field, so later runs of the same action instance reuse it. Either the
 * client being unavailable or a rejected cancel ends in Fail with a localized message; otherwise
 * the result is Done.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.DigisignApi;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Template;
using Welvolor.StateMachine;
using Welvolor.Templates;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using Serilog;

namespace PRIVONOR.Eforms.Statemachine
{
    public class DigisignCancelEnvelopeAction : DalnetixAction<FormProcess>
    {
        private DigisignApiClient _digisignApiClient;

        public DigisignApiSettingProvider DigisignApiSettingProvider { get; set; }
        protected ICoValueDao CoValueDao { get; set; }

        private string _envelopeIdCoFieldKey;
        private string _cancelBodyEmail;

        /// <summary>
        /// Builds the client from the settings provider's server and key pair on the first call and
        /// caches it. If Create yields null, nothing is cached, so the next call tries again.
        /// </summary>
        private async Task<DigisignApiClient> GetDigisignApiClientAsync()
        {
            if (_digisignApiClient == null)
                _digisignApiClient = await DigisignApiClient.Create(
                    DigisignApiSettingProvider.Settings.ApiServer,
                    DigisignApiSettingProvider.Settings.AccesssKey,
                    DigisignApiSettingProvider.Settings.SecretKey).ConfigureAwait(false);
            return _digisignApiClient;
        }

        public DigisignCancelEnvelopeAction(ICoValueDao coValueDao, DigisignApiSettingProvider digisignApiSettingProvider)
        {
            CoValueDao = coValueDao;
            DigisignApiSettingProvider = digisignApiSettingProvider;
        }

        /// <summary>
        /// Expects "fieldKey;emailBody". Empty entries are dropped, so "ENV_ID;;" sets only the key
        /// and leaves the body null, which later selects the default body. Only the second part is
        /// kept, so a body containing ';' is cut at that character.
        /// </summary>
        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);

            if (!string.IsNullOrEmpty(parameters))
            {
                var parameterArray = parameters.Split(';', StringSplitOptions.RemoveEmptyEntries);

                _envelopeIdCoFieldKey = parameterArray[0];

                if (parameterArray.Length > 1)
                    _cancelBodyEmail = parameterArray[1];
            }
        }

        protected override async Task<IActionResult> InnerExecuteAsync(FormProcess ctx, CancellationToken token = default)
        {
            // Passes the values set by SetParams; the public method can also be called directly
            // with other values.
            return await DigisignCancelEnvelope(ctx.Form, _envelopeIdCoFieldKey, _cancelBodyEmail).ConfigureAwait(false);
        }

        public async Task<IActionResult> DigisignCancelEnvelope(FormDto currentForm, string envelopeIdCoFieldKey, string cancelBodyEmail)
        {
            var digisignApiClient = await GetDigisignApiClientAsync().ConfigureAwait(false);

            if (digisignApiClient == null)
            {
                Log.Error($"Failed to access Digisign API. Please check settings for Digisign API Server URL and API Token.");
                return Fail(Dalnetix.Resources.SR.Messages.errDigisignAction_DigisignAPI_NotAvailable);
            }

            // The form id selects the form's stored values for the field key, which may hold
            // several entries.
            var envelopeCoFieldValues = CoValueDao.GetValuesForField(currentForm.Id, null, envelopeIdCoFieldKey);

            // Orders non-empty values first (sort key 0) and null or empty ones last (key 1).
            // OrderBy is stable, so the DAO's order holds among non-empty values. For example,
            // ["", "E7", "E9"] gives "E7". No values gives a null envelope id.
            var envelopeCoFieldActiveValue = envelopeCoFieldValues.OrderBy(envelopeCoFieldValue => string.IsNullOrEmpty(envelopeCoFieldValue.Value) ? 1 : 0).FirstOrDefault();
            var envelopeId = envelopeCoFieldActiveValue?.Value;

            Log.Information(
                "Cancelling Digisign Envelope ID: '{EnvelopeId}' for contract '{FormId}' (read from field key '{EnvelopeIdCoFieldKey}')",
                envelopeId, currentForm.Id, envelopeIdCoFieldKey);

            var envelopeInfo = await digisignApiClient.GetEnvelope(envelopeId).ConfigureAwait(false);

            // An envelope that is already cancelled counts as success, so rerunning the action
            // does not send a second cancel request. A null envelope info goes on to the cancel
            // call.
            if (envelopeInfo?.status == "cancelled")
            {
                Log.Information(
                    "Digisign Envelope ID: '{EnvelopeId}' for contract '{FormId}' (read from field key '{EnvelopeIdCoFieldKey}') already cancelled",
                    envelopeId, currentForm.Id, envelopeIdCoFieldKey);
                return Done(currentForm);
            }

            // Only null selects the localized default body, with the envelope id formatted into
            // it.
            if (cancelBodyEmail is null)
            {
                cancelBodyEmail = string.Format(Dalnetix.Resources.SR.Messages.msgDigisignCancelEnvelopeEmailBody, envelopeId);
            }

            // result carries the API's response text, and the failure message shows it.
            var (success, result) = await digisignApiClient.CancelEnvelope(envelopeId, cancelBodyEmail).ConfigureAwait(false);

            if (!success)
            {
                Log.Error($"Failed to cancel the Digisign envelope: {envelopeId}.");
                return Fail(string.Format(Dalnetix.Resources.SR.Messages.errDigisignAction_DigisignEnvelopeFailedToCancel, result));
            }

            return Done(currentForm);
        }

        /// <summary>
        /// A static logger tagged with this class as source context, shared by every instance.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<DigisignCancelEnvelopeAction>();
    }
}
