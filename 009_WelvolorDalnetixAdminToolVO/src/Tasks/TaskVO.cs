/*
 * Describes a task type: its name and key, an assignment mode, flags for subtasks, notifications,
 * multiple users and multiple targets, and a child list of role assignments. The constructor gives
 * each new task a new Id and a new TaskType Guid. Clone copies the scalar fields, including
 * TaskType, and copies each role assignment with the same pCloneId.
 */
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.Tasks
{
    [System.Serializable()]
    [SynchronizationIdAttribute("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Task")]
    public class TaskVO : BEVO
    {
        /// <summary>
        /// Each task object builds its own list of these three codes. Clone does not copy it, so a
        /// clone starts from these three values.
        /// </summary>
        public List<String> AssignmentTypes = new List<String>(){ "MYSELF", "ANYBODY", "SAMEUNIT" };

        public TaskVO() {
            this.Id = System.Guid.NewGuid();
            // TaskType starts as a fresh Guid on each construction, and Clone overwrites it with
            // the source's value.
            this.TaskType = System.Guid.NewGuid();
        }

        [Synchronization]
        public System.Guid TaskType {set; get;}

        [Synchronization]
        public string Name {set; get;}

        [Synchronization]
        public string Key { set; get; }

        [Synchronization]
        public string AssignmentType { set; get; }

        [Synchronization]
        public bool CanHaveSubTasks { set; get; }

        [Synchronization]
        public bool SendNotifications { set; get; }

        [Synchronization]
        public bool MultiUser { set; get; }

        [Synchronization]
        public bool MultiTarget { set; get; }

        /// <summary>
        /// Private backing property for the lazily created role-assignment list; it is null until
        /// the public getter runs or a list is assigned.
        /// </summary>
        List<TaskRoleAssignmentVO> taskRoleAssignments { get; set; }
        [ChildSynchronization]
        public List<TaskRoleAssignmentVO> TaskRoleAssignments
        {
            get
            {
                if (taskRoleAssignments == null)
                {
                    taskRoleAssignments = new List<TaskRoleAssignmentVO>();
                }
                return taskRoleAssignments;
            }
            set { taskRoleAssignments = value; }
        }

        /// <summary>
        /// Clone VO object.
        /// </summary>
        /// <param name="pCloneId">Enable id cloning</param>
        /// <returns>Cloned object</returns>
        public override AtVO Clone(Boolean pCloneId)
        {
            TaskVO c = new TaskVO();
            if (pCloneId)
            {
                c.Id = this.Id;
            }
            c.Name = this.Name;
            c.Key = this.Key;
            c.TaskType = this.TaskType;
            c.AssignmentType = this.AssignmentType;
            c.CanHaveSubTasks = this.CanHaveSubTasks;
            c.SendNotifications = this.SendNotifications;
            c.MultiUser = this.MultiUser;
            c.MultiTarget = this.MultiTarget;
            
            // Reading TaskRoleAssignments here creates an empty list on the source if none
            // existed, so the loop never meets null.
            foreach (var item in this.TaskRoleAssignments)
            {
                c.TaskRoleAssignments.Add((TaskRoleAssignmentVO)item.Clone(pCloneId));
            }
            return c;
        }
    }
}
