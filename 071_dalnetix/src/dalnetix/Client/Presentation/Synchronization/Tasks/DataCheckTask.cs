/*
 * Runs the data-check step of a synchronization for users who hold the data-sync role. It first
 * re-runs the data owner's active accepted items, time-dependent ones before plain ones. Then, for
 * each role, it creates and runs new client checks for sections whose schedule matches what the
 * sync downloaded, or that have a time-dependent schedule. If any item or section was found, the
 * sync view model is told to run a data sync immediately.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dalnetix.WinClient.DataCheck.Business;
using Dalnetix.WinClient.DataCheck.Value;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using Serilog;

namespace dalnetix.Client.Presentation.Synchronization.Tasks;

public class DataCheckTask : BaseTask
{
    private static readonly ILogger Log = Serilog.Log.ForContext(MethodBase.GetCurrentMethod().DeclaringType);
    public override TaskType TaskType => TaskType.DataCheck;
    public override string Name => SharedStringsHelper.Text("syncDataCheck");

    protected override Task Exec()
    {
        // Roles the session holds for data synchronization; with none, the task returns at once
        // without changing progress or status, and no checks run.
        var roles = AppSession.Instance.FindUserRoles(welvolor.dalnetix.Core.Values.SectionType.DataSynchronization, welvolor.dalnetix.Core.Values.ActionType.DataSync);
        if (roles == null || roles.Count == 0)
            return Task.CompletedTask;

        Progress = 15;
        // The list is materialized so its emptiness can feed anySent before the loop wraps each
        // item in a business object.
        var timeDependentChecks = DataCheckRunItemBO.Find(AppSession.Instance.DataOwnerUser.Values, DataCheckStatus.AcceptedTimeDependent)
            .Where(vo => vo.DataCheck.Active)
            .ToList();
        // Records only whether something was found to run, not whether a run succeeded.
        var anySent = timeDependentChecks.Any();
        foreach (var vo in timeDependentChecks.Select(vo => new DataCheckRunItemBO(vo)))
        {
            vo.RunClient(AppSession.Instance.CurrentUser.Values);
            // Polled after each item: a close request ends the task as Cancelled and skips every
            // later step, including the role-based checks and the immediate-sync flag.
            if (SyncViewModel.Instance.ShouldCloseImmediatelly)
            {
                Status = TaskStatus.Cancelled;
                return Task.CompletedTask;
            }
        }

        Progress = 30;
        var clientChecks = DataCheckRunItemBO.Find(AppSession.Instance.DataOwnerUser.Values, DataCheckStatus.Accepted)
            .Where(vo => vo.DataCheck.Active)
            .ToList();
        anySent |= clientChecks.Any();
        foreach (var vo in clientChecks.Select(vo => new DataCheckRunItemBO(vo)))
        {
            // Plain accepted items are handled by CheckClient, where time-dependent ones above use
            // RunClient.
            vo.CheckClient(AppSession.Instance.CurrentUser.Values);
            if (SyncViewModel.Instance.ShouldCloseImmediatelly)
            {
                Status = TaskStatus.Cancelled;
                return Task.CompletedTask;
            }
        }

        // Cancellation is not polled inside this loop. Each matching section gets a new run for
        // the data owner and this client, with null as the third argument, which is then run at
        // once for the current user.
        foreach (var role in roles)
        {
            // AfterSync sections apply only when this sync downloaded at least one package; the
            // AfterSDsync block below needs downloaded sales data instead.
            if (SyncViewModel.Instance.Statistics.DownloadedPackages > 0)
            {
                var sections = DataCheckRoleBO.GetAvailableSections(role, DataCheckScheduleType.AfterSync);
                anySent |= sections.Any();
                foreach (var section in sections)
                {
                    Log.Information("Creating datacheck for section '{0}' and role '{1}' after sync", section, role.Id);
                    DataCheckService.RunClientCheck(DataCheckService.CreateRun(AppSession.Instance.DataOwnerUser.Values, AppSession.Instance.SystemInfo.Values.ClientId, null, role, section, DataCheckScheduleType.AfterSync, AppSession.Instance.CurrentUser.Values), AppSession.Instance.CurrentUser.Values);
                }
            }
            if (SyncViewModel.Instance.Statistics.DownloadedSalesData > 0)
            {
                var sections = DataCheckRoleBO.GetAvailableSections(role, DataCheckScheduleType.AfterSDsync);
                anySent |= sections.Any();
                foreach (var section in sections)
                {
                    Log.Information("Creating datacheck for section '{0}' and role '{1}' after SD sync", section, role.Id);
                    DataCheckService.RunClientCheck(DataCheckService.CreateRun(AppSession.Instance.DataOwnerUser.Values, AppSession.Instance.SystemInfo.Values.ClientId, null, role, section, DataCheckScheduleType.AfterSDsync, AppSession.Instance.CurrentUser.Values), AppSession.Instance.CurrentUser.Values);
                }
            }

            // Time-dependent schedules apply whatever was downloaded; each one supplies its own
            // section and schedule type.
            var timeDependentSchedules = DataCheckRoleBO.GetAvailableSectionsForTimeDependentSchedules(role, AppSession.Instance.DataOwnerUser.Values);
            anySent |= timeDependentSchedules.Any();
            foreach (var timeDependentSchedule in timeDependentSchedules)
            {
                Log.Information("Creating datacheck for section '{0}' and role '{1}' for schedule {2}", timeDependentSchedule.Section.ToString(), role.Id, timeDependentSchedule.ScheduleType.ToString());
                DataCheckService.RunClientCheck(DataCheckService.CreateRun(AppSession.Instance.DataOwnerUser.Values, AppSession.Instance.SystemInfo.Values.ClientId, null, role, timeDependentSchedule.Section, timeDependentSchedule.ScheduleType, AppSession.Instance.CurrentUser.Values), AppSession.Instance.CurrentUser.Values);
            }
        }

        // Also true when checks were found but produced nothing.
        if (anySent)
        {
            SyncViewModel.Instance.RunDataSyncImmediatelly = true;
        }

        return Task.CompletedTask;
    }
}
