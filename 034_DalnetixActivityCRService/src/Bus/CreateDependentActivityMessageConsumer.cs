/*
 * Creates a dependent activity when an activity of a configured checked type changes. The
 * bus-facing Consume checks the topic and runs the async handler to completion synchronously. The
 * handler looks up both activity types from the enumeration table by keys from the settings. It
 * loads the changed activity inside a scope created for the message's user. If that activity has
 * the checked type, the handler searches for an activity of the dependent type with the same
 * owner, subject and date range, and creates one only when none is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Core.Messaging;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Bus;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Serilog;

namespace Dalnetix.ActivityCR.Service.Bus
{
    public class CreateDependentActivityMessageConsumer : IMessageConsumer
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<CreateDependentActivityMessageConsumer>();

        public IMessageBus Bus { get; set; }
        public string Topic => "activity.changed";
        public DependentActivityCheckSettingsProvider SettingsProvider { get; set; }
        public IManageActivityService ManageActivityService { get; set; }
        public ISecurityService SecurityService { get; set; }
        public IUserScopeFactory UserScopeFactory { get; set; }

        public object Consume(BasicMessage msg)
        {
            if (this.Topic.Equals(msg.Topic, StringComparison.InvariantCultureIgnoreCase))
            {
                // The synchronous interface blocks here until the handler finishes.
                // CancellationToken.None means the work cannot be cancelled from this path.
                return AsyncHelpers.RunSync(()=> ConsumeAsync(msg as ActivityChangedMessage, CancellationToken.None));
            }
            throw new ArgumentException();
        }

        private async Task<bool> ConsumeAsync(ActivityChangedMessage msg, CancellationToken ct)
        {
            Log.Information($"Message received: date='{msg.DateFrom}', user='{msg.UserId}', activity='{msg.ActivityId}'");

            // This is the only case that returns false; every other path returns true.
            if (msg.ActivityId == null)
            {
                Log.Error("Empty activity id");
                return false;
            }

            ActivityTypeDetailDto type = AbstractEnumerationTable<ActivityTypeDetails, ActivityTypeDetailDto>.ET[this.SettingsProvider.Settings.CheckedActivityTypeKey];
            ActivityTypeDetailDto typeDep = AbstractEnumerationTable<ActivityTypeDetails, ActivityTypeDetailDto>.ET[this.SettingsProvider.Settings.DependsOnActivityTypeKey];

            // If either configured key has no entry, there is nothing to check and the message
            // counts as handled.
            if (type == null || typeDep == null)
            {
                return true;
            }

            var user = SecurityService.GetUser(msg.UserId);

            // The static factory is shared state and must be assigned before CreateScope is called
            // through it. Assigning it affects any other code that reads
            // BaseUserScopeFactory.Factory.
            BaseUserScopeFactory.Factory = this.UserScopeFactory;
            // The scope stays open across the detail load, the search and the create, and is
            // disposed when the block exits.
            using (BaseUserScopeFactory.Factory.CreateScope(user))
            {
                var activity = await this.ManageActivityService.GetActivityDetailAsync(msg.ActivityId.Value, false,ct).ConfigureAwait(false);

                if (activity.ActivityTypeId != type.Id)
                {
                    return true;
                }

                // Only the presence of a match is tested, so the first page of 10 is enough.
                var paging = new ActivityPagingInfoDto() { PageSize = 10 };
                var sortInfo = new SortingInfoDto("Date", SortDirection.Ascending);
                var filter = new ActivitySearchFilterDto()
                {
                    DateFrom = activity.DateFrom,
                    DateTo = activity.DateTo,
                    Owner = activity.OwnerId,
                    SubjectId = activity.SubjectId,
                    Types = new List<Guid>() { typeDep.Id }
                };
                // A null result is treated the same as an empty one, which leads to creating the
                // dependent activity.
                var res = this.ManageActivityService.SearchActivityByScheduleDay(filter, paging, sortInfo, false);
                if (res != null && res.CurrentData.Any())
                {
                    Log.Information("Dependent activity already exists.");
                    return true;
                }

                // The new activity copies the source's dates, subject and Type, with a Custom time
                // range and the dependent type id. Empty strings and nulls are passed for the
                // remaining fields.
                var result = await this.ManageActivityService.UpdateActivityAsync(
                        null,
                        activity.DateFrom,
                        activity.DateTo,
                        ActivityTimeRange.Custom,
                        typeDep.Id,
                        activity.SubjectId,
                        activity.Type,
                        "",
                        "",
                        null,
                        null, // AuditInfo,
                        null,
                        null,
                        false,
                        null, //targets
                        false,
                        null,
                        ct
                        ).ConfigureAwait(false);

                // A failed create is only logged, and the method still returns true.
                if (result.Result != OperationResultDto.OpResult.OK)
                {
                    Log.Warning("Dependent activity hasn't been created: " + string.Join(",", result.ErrorMessages));
                }
            }

            return true;
        }

    }
}
