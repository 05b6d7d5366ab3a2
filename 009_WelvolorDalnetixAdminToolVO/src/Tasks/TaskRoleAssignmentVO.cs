using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Tasks
{
    /// <summary>
    /// Diese Klasse beschreibt den Wert-Objekt für eine Zuweisung zwischen Task und Role.
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    public class TaskRoleAssignmentVO : BEVO
    {
        #region Construction

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TaskRoleAssignmentVO()
        {
            // Guid.NewGuid() gives every new assignment its own Id.
            Id = Guid.NewGuid();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Der Task-Id dieser Zuweisung
        /// </summary>
        [SynchronizationAttribute]
        public Guid TaskId  { get; set; }

        /// <summary>
        /// Der Role-Id dieser Zuweisung
        /// </summary>
        [SynchronizationAttribute]
        public Guid RoleId { get; set;  }

        /// <summary>
        /// Dieses Datum zeigt ab wann diese Zuweisung gültig ist.
        /// </summary>
        [SynchronizationAttribute]
        public System.Nullable<DateTime> DateValidFrom { get; set; }

        /// <summary>
        /// Dieses Datum zeigt bis wann diese Zuweisung gültig ist.
        /// </summary>
        [SynchronizationAttribute]
        public System.Nullable<DateTime> DateValidTo { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the assignment onto the given task id, keeping the role and validity dates. The
        /// Id is copied only when asked, otherwise the copy gets a new Id. CloneDefault is not
        /// read.
        /// </summary>
        public TaskRoleAssignmentVO Clone(bool pCloneId, Guid pTaskId, bool CloneDefault = false)
        {
            TaskRoleAssignmentVO clone = new TaskRoleAssignmentVO();
            if (pCloneId)
            {
                clone.Id = this.Id;
            }
            clone.TaskId = pTaskId;
            clone.RoleId = this.RoleId;
            clone.DateValidFrom = this.DateValidFrom;
            clone.DateValidTo = this.DateValidTo;
            return clone;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Erstellt eine tiefe Kopie
        /// </summary>
        /// <param name="pCloneId" type="bool">
        ///   <para>
        ///     Die ID des original Object soll auch übernommen werden wenn <c> TRUE </c>.
        ///   </para>
        /// </param>
        /// <returns>
        ///   <para>
        ///     Die tiefe Kopie des Objektes
        ///   </para>
        /// </returns>
        public override AtVO Clone(bool pCloneId)
        {
            // Keeps the current task id, so the copy refers to the same task as the original.
            return this.Clone(pCloneId, this.TaskId, false);
        }
        #endregion
    }
}
