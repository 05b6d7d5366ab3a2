/*
 * Creates an activity from a contract form, dated by a date field on the contract and aimed at its
 * supplier. SetParams reads an activity-type key and an optional date field key from the action
 * parameters. CreateActivityAsync reads the matching form values, asserts the required ones, and
 * calls the activity service inside a user scope for the contract's owner. A non-OK service result
 * becomes a failure carrying the service's error messages.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using PRIVONOR.Eforms.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using System.Collections.Generic;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Spring.Util;

namespace PRIVONOR.Eforms.Statemachine;

public class CreateActivityAction(IFormValueProcessorFactory valueProcessorFactory, IManageActivityService activityService,
    ISecurityService securityService, IUserScopeFactory userScopeFactory) : DalnetixAction<FormProcess>
{
    private string ActivityKey { get; set; }
    public IFormValueProcessorFactory ValueProcessorFactory { get; set; } = valueProcessorFactory;
    public IManageActivityService ActivityService { get; set; } = activityService;
    public ISecurityService SecurityService { get; set; } = securityService;
    public IUserScopeFactory UserScopeFactory { get; set; } = userScopeFactory;

    private string ContractFieldMeetingDateKey { get; set; }

    /// <summary>
    /// Parameters take the form "A;B": A becomes ActivityKey and B the date field key, and any
    /// further parts are ignored. Empty parameters leave both keys as they were.
    /// </summary>
    public override void SetParams(string parameters)
    {
        base.SetParams(parameters);
        if (!string.IsNullOrEmpty(parameters))
        {
            var parts = parameters.Split(';');
            ActivityKey = parts.FirstOrDefault();
            if (parts.Length > 1)
            {
                ContractFieldMeetingDateKey = parts[1];
            }
        }
    }

    protected override async Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
    {
        return await CreateActivityAsync(context.Form, ct).ConfigureAwait(false);
    }

    public async Task<IActionResult> CreateActivityAsync(FormDto dto, CancellationToken ct = default)
    {
        var formValue = FormValueProcessorFactory.Get(dto.TypeId, ValueProcessorFactory);

        ActivityTypeDetailDto activityType;
        // Without an ActivityKey, the type code must come from the GM_ACTIVITY_TYPE field.
        if (string.IsNullOrEmpty(ActivityKey))
        {
            var gmType = formValue.GetValue(dto, "GM_ACTIVITY_TYPE");

            AssertUtils.ArgumentNotNull(gmType, "Activity Type from Contract");

            activityType = ActivityTypeDetails.ET[gmType.Value];
        }
        else
        {
            var gmType = formValue.GetValue(dto, ActivityKey);
            // ActivityKey is first tried as a field key; if that field or its value is missing,
            // the key text itself is used as the type code, so parameters "X" with no field X look
            // up type X.
            activityType = ActivityTypeDetails.ET[gmType?.Value ?? ActivityKey];
        }

        AssertUtils.ArgumentNotNull(activityType, "Activity Type");

        FormFieldValueDto gmDate = null;

        if (!string.IsNullOrEmpty(ContractFieldMeetingDateKey))
        {
            gmDate = formValue.GetValue(dto, ContractFieldMeetingDateKey);
        }

        // GM_DATE is the fallback when no date key is configured or the configured field is
        // missing.
        if (gmDate == null)
        {
            gmDate = formValue.GetValue(dto, "GM_DATE");
        }

        // SupplierId may be null, and the assertion below rejects that case before .Value is read.
        var ownerId = dto.SupplierId;

        // AssertUtils.ArgumentNotNull throws when its argument is null.
        AssertUtils.ArgumentNotNull(gmDate, "Date from Contract");
        AssertUtils.ArgumentNotNull(ownerId, "Supplier from Contract");

        // Multi-target types become multi-target activities, and person-visit types take
        // precedence over institution visits.
        var type = activityType.IsMultiTarget ? ActivityType.MultiTarget : activityType.IsPersonVisit ? ActivityType.Person : ActivityType.Institution;
        var targets = new List<ActivityTargetDto>()
            {
                new ActivityTargetDto
                {
                    // A person supplier is targeted as a person, and any other supplier as an
                    // institution.
                    SubjectType = dto.SupplierType == ProviderType.Person ? ActivityTargetType.Person : ActivityTargetType.Institution,
                    SubjectId = ownerId.Value
                }
            };

        var owner = SecurityService.GetUser(dto.OwnerId);

        // The factory is a static that all instances share, and it is set here so that the owner's
        // scope is created through this action's injected factory.
        BaseUserScopeFactory.Factory = this.UserScopeFactory;
        using (BaseUserScopeFactory.Factory.CreateScope(owner))
        {
            // A null activity id creates a new activity, starting and finishing on the same
            // contract date and linked to the contract through contractId.
            var result =
                await
                    ActivityService.UpdateActivityAsync(id: null, datefrom: gmDate.DateValue,
                                                      dateto: gmDate.DateValue,
                                                      timerange: ActivityTimeRange.Custom,
                                                      acttype: activityType.Id,
                                                      subjectid: ownerId, subjecttype: type,
                                                      note: "", plannote: "",
                                                      repid: null, auditinfo: null, targets: targets, contractId: dto.Id, ct: ct).ConfigureAwait(false);
            // Only OK counts as success, and every other result fails with the service's error
            // messages.
            if (result.Result != OperationResultDto.OpResult.OK)
            {
                return Fail(result.ErrorMessages.ToArray());
            }

            return Done(result.Data);
        }
    }
}
