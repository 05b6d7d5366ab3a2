/*
 * Closes a user's activities for one day as a step of the close-day processing and reports the day
 * in the result. Process loads the day's activities for the owner and closes each one together
 * with its non-deleted questionnaire results. It then decides whether each activity counts as
 * completed and optionally writes a state log entry. Finally it adds a DaySummaryDto listing the
 * closed activities to data.Result.
 */
using System;
using System.Collections.Generic;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Serilog;

namespace Dalnetix.ActivityCR.Service;

public class CloseActivityAction : CloseDayAction
{
    public IActivityDao ActivityDao { get; set; }
    
    public IDao<StdQnrResult> QnrResultDao { get; set; }
    
    public ISettingsProvider<GeneralSettings> GeneralSettings { get; set; }
    
    public ISecurityService SecurityService { get; set; }
    
    public ActivityLogHelper ActivityLogHelper { get; set; }
    
    /// <summary>
    /// Always returns true and appends one summary to data.Result, even when no activity was found.
    /// </summary>
    public override bool Process(ref CloseDayContextDto data)
    {
        var day = data.CurrentDate;
        var userId = data.UserId;
        var result = data.Result;
        var audit = data.Audit;

        var activities = ActivityDao.FindByDateAndOwner(day, userId);
        var activDtos = new List<ActivitySimpleDto>();
        var completeCnt = 0;
        foreach (var activity in activities)
        {
            // completeCnt counts every activity on the day, completed or not, so IsCompleted later
            // only says that at least one existed.
            completeCnt++;
            activity.Closed = 1; /* Yes - activity closed*/
            // Every activity is closed and stamped with the closing time whatever its results.
            activity.DateClosed = DateTime.Now.ToUtcKind();
            // With results, the activity is completed only when every non-deleted result has
            // Completed set; deleted results are neither checked nor saved. For example, results
            // with Completed 1, 0 and a deleted one close both live results but leave the activity
            // not completed.
            if (activity.Results != null && activity.Results.Count > 0)
            {
                activity.Closed = 1; /* Yes - activity closed*/
                var isComplete = true;
                foreach (var res in activity.Results)
                {
                    if (res.Flag != ObjectState.Deleted)
                    {
                        if (res.Completed == 0)
                        {
                            isComplete = false;
                        }
                        
                        res.Closed = 1; /* Yes - report closed */
                        QnrResultDao.Save(res);
                    }
                }

                if (isComplete)
                {
                    activity.Completed = 1; /* Yes - activity completed*/
                    activity.ActivityRepStatus = ActivityRepStatus.Completed;
                }
            }
            else
            {
                // Without results, types that can carry a report are marked NotCompleted and stay
                // uncompleted; other types count as completed with no report status.
                var activityType = ActivityTypeDetails.ET[activity.ActivityType.Key];
                if (activityType != null && activityType.CanHaveCr)
                {
                    /** Mark activity as not uploaded since its type can have CR but none was saved with it **/
                    activity.ActivityRepStatus = ActivityRepStatus.NotCompleted;
                }
                else
                {
                    activity.Completed = 1; /* Yes - activity completed*/
                    activity.ActivityRepStatus = ActivityRepStatus.None;
                }
            }

            ActivityDao.Save(activity);
            
            // The log entry carries the date and position from the close-day audit data, not the
            // closing time set above.
            if (GeneralSettings.Settings.UseActivityStateLog)
            {
                ActivityLogHelper.CreateLogEntry(activity, null,
                    ActivityStateLogTypes.ActivityClosed.Id, audit.Date,
                    audit.Latitude, audit.Longitude, audit.Accuracy);
            }

            activDtos.Add(ActivityExt.CreateSimpleDto(activity));
        }
        
        // With no activities the summary is still added, marked closed and not completed, with an
        // empty event list.
        var daySummaryDto = new DaySummaryDto
        {
            Day = day,
            Owner = userId,
            IsClosed = true,
            IsCompleted = completeCnt > 0,
            Events = new List<ObjectWithIdDto>(),
        };
        
        daySummaryDto.Events.AddRange(activDtos);
        result.Add(daySummaryDto);
        
        return true;
    }
}
