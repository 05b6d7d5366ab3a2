using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using Dalnetix.WinClient.DataCheck.Value;
using TelsaVio.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Business
{
    /// <summary>
    /// Creates data check runs on the client and runs their checks: a run holds one item for every
    /// active check of the section, and is sent with the next synchronization.
    /// </summary>
    public static class DataCheckService
    {
        /// <summary>
        /// Creates and saves a run of the section's active checks for the user, or returns null when
        /// the role has no checks of that section for the schedule type.
        /// </summary>
        public static DataCheckRunVO CreateRun(UserVO user, Guid clientId, Dictionary<string, object> parameters, RoleVO role,
            SectionType section, DataCheckScheduleType scheduleType, UserVO changeUser)
        {
            if (!DataCheckRoleBO.GetAvailableSections(role, scheduleType).Contains(section))
            {
                return null;
            }

            var run = new DataCheckRunVO
            {
                User = user,
                SyncClientId = clientId,
                ActualParameters = parameters ?? new Dictionary<string, object>(),
                Section = section,
                ScheduleType = scheduleType,
                CalculatedStatus = DataCheckStatus.Created
            };
            run.Items = DataCheckBO.ListWithDetails()
                .Where(check => check.Active && check.Section == section)
                .Select(check => new DataCheckRunItemVO { DataCheck = check, Run = run, Status = DataCheckStatus.Created })
                .ToList();

            new DataCheckRunBO(run).SaveWithItems(changeUser);
            return run;
        }

        /// <summary>Runs every check of the run on the client data; a null run does nothing.</summary>
        public static void RunClientCheck(DataCheckRunVO run, UserVO changeUser)
        {
            if (run?.Items == null)
            {
                return;
            }

            foreach (DataCheckRunItemVO item in run.Items)
            {
                new DataCheckRunItemBO(item).RunClient(changeUser);
            }
        }
    }
}
