/*
 * Answers which sections a role may use, by schedule type or time-dependent schedules. It also
 * lists role assignments with their schedule and role filled in. Lookups go through the schedule,
 * role and data check role data objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using Dalnetix.WinClient.DataCheck.Value;
using Dalnetix.WinClient.DataCheck.Data;
using Serilog;

namespace Dalnetix.WinClient.DataCheck.Business
{
    public class DataCheckRoleBO : BaseBO<DataCheckRoleVO, DataCheckRoleDO>
    {
        public DataCheckRoleBO()
            : base()
        {
        }

        public DataCheckRoleBO(DataCheckRoleVO vo)
            : base(vo)
        {
        }

        /// <summary>
        /// Loads all schedules of the given type first and returns an empty list without reading
        /// roles when none exist. Otherwise it keeps assignments whose role and schedule match by
        /// Equals, and each section appears once.
        /// </summary>
        public static List<SectionType> GetAvailableSections(RoleVO role, DataCheckScheduleType scheduleType)
        {
            List<DataCheckScheduleVO> schedules = DataCheckScheduleDO.Instance.List().Where(s => s.Type == scheduleType).ToList();
            if (schedules.Count == 0)
                return new List<SectionType>();
            else
                return DataCheckRoleBO.List().Where(r => r.Role.Equals(role) && schedules.Any(s => s.Equals(r.Schedule))).Select(r => r.Section).Distinct().ToList();
        }

        public static List<SectionSchedulePair> GetAvailableSectionsForTimeDependentSchedules(RoleVO role, TelsaVio.Core.Values.UserVO datacheckUser)
        {
            return DataCheckScheduleDO.Instance.GetAvailableSectionsForTimeDependentSchedules(role, datacheckUser);
        }

        /// <summary>
        /// Swaps each assignment's Schedule and Role for the full objects loaded here, matched by
        /// Id. First throws InvalidOperationException when an Id has no match, and the result is a
        /// new list.
        /// </summary>
        public static List<DataCheckRoleVO> ListWithDetails()
        {
            List<DataCheckRoleVO> roles = DataCheckRoleDO.Instance.List().ToList();
            List<DataCheckScheduleVO> schedules = DataCheckScheduleDO.Instance.List().ToList();
            List<RoleVO> rolesList2 = RoleDO.Instance.List().ToList();

            foreach (DataCheckRoleVO dataCheckRole in roles)
                dataCheckRole.Schedule = schedules.Where(schedule => schedule.Id == dataCheckRole.Schedule.Id).First();

            foreach (DataCheckRoleVO dataCheckRole in roles)
                dataCheckRole.Role = rolesList2.Where(role => role.Id == dataCheckRole.Role.Id).First();

            return roles.ToList();
        }
    }
}
