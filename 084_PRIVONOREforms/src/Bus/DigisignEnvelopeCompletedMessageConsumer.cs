/*
 * Handles bus messages that report a completed Digisign envelope. It checks the topic and then
 * runs the async processing synchronously inside one NHibernate transaction. Processing fetches
 * the envelope and its template through an API client that is created lazily and shared
 * statically, loads the form under the configured webhook user's scope, and runs DigisignAction on
 * it. If that returns OK and the template's settings name a state-shift key, the matching
 * available state-machine action is executed through PerformFormActionHandler. A missing client,
 * envelope, webhook user setting, form or action is logged and ends processing early without
 * throwing.
 */
using PRIVONOR.Core.Messaging;
using PRIVONOR.DigisignApi;
using PRIVONOR.Eforms.Commands;
using PRIVONOR.Eforms.Contract.Bus;
using PRIVONOR.Eforms.Contract.Commands;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Statemachine;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Serilog;

namespace PRIVONOR.Eforms.Bus;

public class DigisignEnvelopeCompletedMessageConsumer : IMessageConsumer
{
    private static readonly ILogger Log = Serilog.Log.ForContext<DigisignEnvelopeCompletedMessageConsumer>();

    public IMessageBus Bus { get; set; }
    /// <summary>
    /// Consume compares this topic with the incoming message topic, ignoring case.
    /// </summary>
    public string Topic => "digisignenvelope.completed";

    public IEformService EformService { get; set; }

    public MachineHelper MachineHelper { get; set; }
    public ISecurityService SecurityService { get; set; }
    public IUserScopeFactory UserScopeFactory { get; set; }
    public DigisignApiSettingProvider DigisignApiSettingProvider { get; set; }
    public DigisignAction DigisignAction { get; set; }
    public PerformFormActionHandler PerformFormAction;  

    /// <summary>
    /// Static, so one client is created on first use and reused by every instance and every later
    /// message.
    /// </summary>
    private static DigisignApiClient _digisignClient;

    /// <summary>
    /// For a matching topic, returns the boolean from ConsumeAsync. Any other topic throws
    /// ArgumentException.
    /// </summary>
    public object Consume(BasicMessage msg)
    {
        if (Topic.Equals(msg.Topic, StringComparison.InvariantCultureIgnoreCase))
        {
            // Blocks the caller until the async work finishes, because IMessageConsumer.Consume is
            // synchronous. The message is cast with as, so a message of another type reaches
            // ConsumeAsync as null.
            return AsyncHelpers.RunSync(() => ConsumeAsync(msg as DigisignEnvelopeCompletedMessage, CancellationToken.None));
        }
        else
        {
            throw new ArgumentException();
        }
    }

    private async Task<bool> ConsumeAsync(DigisignEnvelopeCompletedMessage msg, CancellationToken ct)
    {
        Log.Information("Message received: envelope Id:'{envelopeId}', contract Id='{contractId}' createdate='{createdate}'",
            msg.EnvelopeId, msg.ContractId, msg.DateCreated);

        // Resolved by the name "transactionManager", so all database work done while processing
        // the envelope, including the state shift, shares one transaction.
        var txManager = Dalnetix.Core.ServiceLocator.Locator.Get<Spring.Data.NHibernate.HibernateTransactionManager>("transactionManager");
        await txManager.RunInTransaction(async(_) => { await ProcessCompletedEnvelope(msg.EnvelopeId, msg.ContractId); }, ct).ConfigureAwait(false);

        // True is returned even when processing stopped early after logging an error.
        return true;
    }
    /// <summary>
    /// The settings are read only when the client is first created. Later setting changes do not
    /// affect the cached client while the process lives.
    /// </summary>
    private async Task<DigisignApiClient> CreateDigisignClient()
    {
        if (_digisignClient == null)
        {
            _digisignClient = await DigisignApiClient.Create(DigisignApiSettingProvider.Settings.ApiServer,
                DigisignApiSettingProvider.Settings.AccesssKey,
                DigisignApiSettingProvider.Settings.SecretKey).ConfigureAwait(false);
        }

        return _digisignClient;
    }
    private async Task ProcessCompletedEnvelope(string envelopeId, Guid contractId)
    {
        var apiClient = await CreateDigisignClient().ConfigureAwait(false);
        if (apiClient == null)
        {
            Log.Error("Failed to create digisign client");
            return;
        }
        var envelope = await apiClient.GetEnvelope(envelopeId).ConfigureAwait(false);
        if (envelope == null)
        {
            Log.Error("Failed to get envelope '{envelopeId}'", envelopeId);
            return;
        }

        // The template name selects both the template passed to DigisignAction and the
        // per-template state-shift settings.
        var template = await apiClient.GetEnvelopeTemplate(envelope.template).ConfigureAwait(false);

        // A webhook user is required, because the form is loaded and acted on within that user's
        // scope.
        if (!DigisignApiSettingProvider.Settings.WebhookUserId.HasValue)
        {
            Log.Error("WebhookUserId not configured in '" + DigisignApiSettingProvider.SettingsKey + "'");
            return;
        }
        var webhookUser = SecurityService.GetUser(DigisignApiSettingProvider.Settings.WebhookUserId!.Value);
        
        // The static factory is set first, so the scope below is built with this consumer's
        // injected factory.
        BaseUserScopeFactory.Factory = UserScopeFactory;
        using (BaseUserScopeFactory.Factory.CreateScope(webhookUser))
        {
            // Loads with eager loading off, rights checks on and attachments loaded. Rights
            // therefore apply to the webhook user, and a null result ends processing with an
            // information log.
            var currentForm = this.EformService.GetForm(contractId, false, false, true);
            if (currentForm == null)
            {
                Log.Information("Failed to load Form from envelope id '{envelope}' using Form Id '{contractId}'.", envelope.id, contractId);
                return;
            }

            Log.Information("Executing DigisignAction for form Id '{contractId}' template '{template}' for envelope id '{envelope}' in 'completed' status", contractId, template.name, envelope.id);
            var digiRes = await DigisignAction.Digisign(currentForm, template.name, null).ConfigureAwait(false);

            if (digiRes.State == ResultState.OK)  // result is success so lets check if we also need to shift some state if configured
            {
                // A state shift happens only when settings exist for this template name and their
                // WebhookStateShiftKey is non-empty. Otherwise processing ends after the Digisign
                // step.
                if (DigisignApiSettingProvider.Settings.TemplateSettings.TryGetValue(template.name, out var templateSettingDto) && templateSettingDto != null)
                {
                    if (!string.IsNullOrEmpty(templateSettingDto.WebhookStateShiftKey))
                    {
                        var actions = await MachineHelper.GetAvailableActionsAsync(currentForm).ConfigureAwait(false);
                        // Duplicate action codes are only warned about; the first match below is
                        // the one executed.
                        if (actions.Count(x => x.Code == templateSettingDto.WebhookStateShiftKey) > 1)
                        {
                            Log.Warning("There are multiple state shifts '{actionNames}' with key = '{WebhookStateShiftKey}' for form Id '{contractId}' state name '{currentFormStateName}' state key '{currentFormStateKey}' template '{template}' for envelope id '{envelope}' in 'completed' status.", 
                                string.Join(';',actions.Where(x=>x.Code == templateSettingDto.WebhookStateShiftKey).Select(x=>x.Description)),templateSettingDto.WebhookStateShiftKey, contractId, currentForm.StateName, currentForm.StateKey, template.name, envelope.id);
                        }
                        var action = actions.FirstOrDefault(x=>x.Code == templateSettingDto.WebhookStateShiftKey);
                        if (action == null)
                        {
                            Log.Error("Could not find state shift with key = '{WebhookStateShiftKey}' for form Id '{contractId}' state name '{currentFormStateName}' state key '{currentFormStateKey}' template '{template}' for envelope id '{envelope}' in 'completed' status. No state shift will be performed.",
                                templateSettingDto.WebhookStateShiftKey, contractId, currentForm.StateName, currentForm.StateKey, template.name, envelope.id);
                            return;
                        }

                        Log.Information("Executing state shift '{stateshiftname}' with key = '{WebhookStateShiftKey}' for form Id '{contractId}' template '{template}' for envelope id '{envelope}' in 'completed' status.", 
                            action.Description, templateSettingDto.WebhookStateShiftKey, contractId, template.name, envelope.id);
                        // Setting Form makes the handler use this already loaded form instead of
                        // reloading it by Id.
                        var saveCmd = new PerformFormActionCommand()
                        {
                            Form = currentForm,
                            Id = currentForm.Id,
                            ActionId = action.Id,
                        };
                        // The outcome is only logged, so a failed state shift does not fail the
                        // message.
                        var saveResult = await PerformFormAction.ExecuteCommandAsync(saveCmd).ConfigureAwait(false);
                        Log.Information("Result: '{result}' State shift '{stateshiftname}' with key = '{WebhookStateShiftKey}' for form Id '{contractId}' template '{template}' for envelope id '{envelope}' in 'completed' status.", 
                            saveResult.Result, action.Description, templateSettingDto.WebhookStateShiftKey, contractId, template.name, envelope.id);
                    }
                }
            }
        }
    }
}
