/*
 * Audits every notification and, for email events with an activity type, files the sent email on
 * an activity as an attachment. Store first turns the payload's "Data" entry into text and audits
 * it. It then checks the event, adapter and context types, and reuses the context's activity id or
 * creates an activity through CreateActivityAsync. Finally it stores the body on that activity.
 * Audit and activity-creation failures are only logged, but an exception from the attachment
 * update is not caught.
 */
using Welvolor.Notification;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Audit.Contract;
using IDataAdapter = Welvolor.Notification.IDataAdapter;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Serilog;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Domain;
using Dalnetix.Notification.Settings;

namespace Dalnetix.Notification
{
    public class DalnetixNotificationActivityPersister : INotificationPersistenceSupport
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<DalnetixNotificationActivityPersister>();

        public NotificationSettingsProvider NotificationSettings { get; set; }

        public IAuditService AuditService { get; set; }

        public IManageActivityService ActivityService { get; set; }

        public System.Collections.Generic.IList<INotificationEvent> Events => NotificationSettings.Settings;

        public INotificationEvent GetEvent(string nevent)
        {
            // Yields the Clone of the first event with a matching Id, or null when none matches.
            return Events.FirstOrDefault(x => x.Id == nevent)?.Clone();
        }

        public void Store(INotificationEvent ne, IDataAdapter da, bool sent, object data)
        {
            PersistentData pd = data as PersistentData;
            string attachmentData;
            byte[] attachmentDataBytes;
            // A string value goes to attachmentData and a byte array to attachmentDataBytes. Any
            // other type leaves both null, while d still holds the value.
            if (pd != null && pd.TryGetValue("Data", out var d))
            {
                attachmentData = d as string;
                attachmentDataBytes = d as byte[];
            }
            else
            {
                d = null;
                attachmentData = null;
                attachmentDataBytes = null;
            }

            try
            {
                // Bytes are decoded as UTF-8 and written back into the payload, so the audit
                // records text; attachmentDataBytes keeps the original bytes.
                if (attachmentDataBytes != null)
                {
                    attachmentData = System.Text.Encoding.UTF8.GetString(attachmentDataBytes);
                    pd["Data"] = attachmentData;
                }

                AuditService.Audit("Administration", "Notify", data);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Creating audit failed");
            }

            // Only email events with an activity type, sent through an adapter whose Data is an
            // IActivityEmailDataContext, go on past the audit.
            var dalnetixEmailNotificationEvent = ne as DalnetixEmailNotificationEvent;
            if (dalnetixEmailNotificationEvent == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(dalnetixEmailNotificationEvent.ActivityType))
            {
                return;
            }

            var dalnetixEmailDataAdapter = da as DalnetixEmailDataAdapter;
            if (dalnetixEmailDataAdapter == null || !(dalnetixEmailDataAdapter.Data is IActivityEmailDataContext dalnetixEmailDataContext))
            {
                return;
            }

            Guid? activityId = null;
            if (dalnetixEmailDataContext.ActivityId.HasValue && dalnetixEmailDataContext.ActivityId != Guid.Empty)
            {
                activityId = dalnetixEmailDataContext.ActivityId;
            }
            else
            {
                try
                {
                    // Store blocks on CreateActivityAsync. A null or non-OK result, or an
                    // exception such as an unknown activity type, leaves activityId null and ends
                    // the call.
                    var activityDto = AsyncHelpers.RunSync(() => CreateActivityAsync(dalnetixEmailNotificationEvent, da, CancellationToken.None));
                    if (activityDto != null && activityDto.Result == Core.Dto.OperationResultDto.OpResult.OK)
                    {
                        activityId = activityDto.Id;
                    }
                    else
                    {
                        Log.Warning("Unable to create activity");
                    }
                }
                catch (Exception error)
                {
                    Log.Error(error, "Creating activity failed");
                }
            }

            //if activity id still has no value, stop executing
            if (!activityId.HasValue)
            {
                return;
            }

            // A created activity may still return Guid.Empty, and without a "Data" entry there is
            // nothing to attach.
            if (activityId != Guid.Empty && d != null)
            {
                if (!string.IsNullOrEmpty(attachmentData))
                {
                    var dalnetixEmailDataAdapterWithSeed = da as DalnetixEmailDataAdapter;

                    if (dalnetixEmailDataAdapterWithSeed != null)
                    {
                        // Each "cid:<id>" image reference becomes a base64 data URI labelled
                        // image/png, so the stored copy carries its images. For example, a
                        // resource with Id "logo" turns "cid:logo" into "data:image/png;base64, "
                        // followed by its bytes in base64.
                        var linkedResources = dalnetixEmailDataAdapterWithSeed.GetLinkedResources();
                        foreach (var linkedResource in linkedResources)
                        {
                            attachmentData = attachmentData.Replace("cid:" + linkedResource.Id, "data:image/png;base64, " + Convert.ToBase64String(linkedResource.Data));
                        }
                    }

                    attachmentDataBytes = Encoding.UTF8.GetBytes(attachmentData);
                }

                // The attachment is named after the event Id. If no bytes were produced (d of
                // another type, or an empty string), d.ToString() is encoded instead. Only a
                // non-null result that is not OK gets logged.
                var book = ActivityService.UpdateAttachment(activityId.Value, new AttachmentDto()
                {
                    Data = attachmentDataBytes ?? Encoding.UTF8.GetBytes(d.ToString()),
                    FileName = dalnetixEmailNotificationEvent.Id,
                    Status = AttachmentStatus.Unknown
                });
                if (book != null && book.Result != Core.Dto.OperationResultDto.OpResult.OK)
                {
                    Log.Error("ActivityFile.New failed with {Errors}", string.Join(";", book.ErrorMessages));
                }
            }
        }

        /// <summary>
        /// Creates an activity that starts and ends now, using the type detail whose Key equals the
        /// event's ActivityType, on the first target. Person targets map to ActivityType.Person and
        /// every other target type to Institution. An unknown key throws, and a context without
        /// targets logs an error and returns null.
        /// </summary>
        private async Task<Core.Dto.OperationResultDto> CreateActivityAsync(DalnetixEmailNotificationEvent ne, IDataAdapter da, CancellationToken ct)
        {
            var activityType = ActivityTypeDetails.ET.Data.FirstOrDefault(x => x.Key.Equals(ne.ActivityType));
            if (activityType == null) throw new Exception($"TypeDetail not found for key: {ne.ActivityType} !");

            if (da.Data is ITargetDataContext targetData)
            {
                var target = targetData.Targets.FirstOrDefault();
                if (target != null)
                {
                    return await ActivityService.UpdateActivityAsync(null, DateTime.Now.ToUtcKind(), DateTime.Now.ToUtcKind(), ActivityTimeRange.Custom
                        , activityType.Id, target.Id, target.Type == Target.TargetType.Person ? ActivityType.Person : ActivityType.Institution, "",
                            null, null, null, null, null, false, null, false, null, ct)
                        .ConfigureAwait(false);
                }
            }

            Log.Error("Can not create activity.");
            return null;
        }
    }
}
