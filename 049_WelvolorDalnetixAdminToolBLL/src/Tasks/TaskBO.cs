/*
 * Builds the admin tool's task type list from TelsaVio.Core.Objects.TaskBO.ListTasks. It copies
 * each task's flags and turns the task's TaskTypeRoles into TaskRoleAssignmentVO entries. Validity
 * dates equal to DateTime.MinValue or DateTime.MaxValue are read as open-ended and left
 * unassigned. The shared instance comes from Instance, and any failure reaches the caller as a
 * BusinessException.
 */
using Welvolor.Dalnetix.AdminTool.VO.Tasks;
using Serilog;
using System;
using System.Collections.Generic;
using dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StateMachine;

namespace Welvolor.Dalnetix.AdminTool.BLL.Tasks
{
    public class TaskBO : BaseBO
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TaskBO>();


        private static TaskBO instance;
        public static TaskBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TaskBO();
                }

                return instance;
            }
        }

        protected TaskBO()
        {
        }

        public List<TaskVO> ListTasks()
        {
            try
            {
                List<TaskVO> tasks = new List<TaskVO>();

                foreach (var task in TelsaVio.Core.Objects.TaskBO.ListTasks())
                {
                    // TaskRoleAssignments starts as an empty list so the loop below can add to it;
                    // a task with no roles ends up with an empty list, not null.
                    Welvolor.Dalnetix.AdminTool.VO.Tasks.TaskVO taskVo = new TaskVO()
                    {
                        Id = task.Id,
                        TaskType = task.TaskType,
                        CanHaveSubTasks = task.CanHaveSubTasks,
                        SendNotifications = task.SendNotifications,
                        MultiTarget = task.MultiTarget,
                        MultiUser = task.MultiUser,
                        AssignmentType = task.AssignmentType,
                        TaskRoleAssignments = new List<TaskRoleAssignmentVO>(),
                    };
                         
                    foreach(var taskRoleAssignment in task.TaskTypeRoles)
                    {
                        var tra = new TaskRoleAssignmentVO();
                        tra.Id = taskRoleAssignment.Id;
                        // RoleId and TaskId are read from the linked Role and TaskType objects,
                        // not from plain id fields on the assignment.
                        tra.RoleId = taskRoleAssignment.Role.Id;
                        tra.TaskId = taskRoleAssignment.TaskType.Id;

                        // MinValue means no start date; for example, a role with ValidFrom =
                        // DateTime.MinValue leaves DateValidFrom unassigned.
                        if (taskRoleAssignment.ValidFrom != DateTime.MinValue)
                        {
                            tra.DateValidFrom = taskRoleAssignment.ValidFrom;
                        }

                        // Likewise, MaxValue means no end date, so DateValidTo stays unassigned.
                        if (taskRoleAssignment.ValidTo != DateTime.MaxValue)
                        {
                            tra.DateValidTo = taskRoleAssignment.ValidTo;
                        }

                        taskVo.TaskRoleAssignments.Add(tra);
                    }

                    tasks.Add(taskVo);
                }

                return tasks;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
