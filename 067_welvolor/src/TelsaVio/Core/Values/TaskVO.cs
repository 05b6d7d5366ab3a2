/*
 * Carries the settings of one task: a type Guid, an assignment type, flags for what the task
 * allows, and a list of role entries.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;

#endregion


namespace TelsaVio.Core.Values
{
    public class TaskVO : BaseVO
    {
        public Guid Id { get; set; }

        public Guid TaskType { get; set; }

        public string AssignmentType { get; set; }

        public bool CanHaveSubTasks { get; set; }
        
        public bool SendNotifications { get; set; }

        public bool MultiUser { get; set; }

        public bool MultiTarget { get; set; }

        /// <summary>
        /// No initializer, so it is null until assigned.
        /// </summary>
        public List<TaskTypeRoleVO> TaskTypeRoles { get; set; }

       public TaskVO()
       {
       }

        /// <summary>
        /// Does not pass id to a base constructor the way the other value objects here do; only
        /// this class's Id is set.
        /// </summary>
        public TaskVO(Guid id)
        {
            Id = id;
        }
    }
}
