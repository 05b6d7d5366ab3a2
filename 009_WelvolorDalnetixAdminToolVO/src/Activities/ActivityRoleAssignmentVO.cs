/*
 * Links a role to an activity with a sort order, a default flag and an optional validity range.
 * Cloning always points the copy at a given activity id and, unless asked otherwise, clears the
 * default flag.
 */
using System.Diagnostics.CodeAnalysis;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Activities
{
    [SynchronizationId("Id")]
    [Serializable]
    public class ActivityRoleAssignmentVO : BEVO
    {
        public ActivityRoleAssignmentVO()
        {
            this.Id = Guid.NewGuid();
        }

        public ActivityRoleAssignmentVO(Guid pId)
        {
            this.Id = pId;
        }

        [Synchronization]
        public Guid ActivityId { get; set; }

        [Synchronization]
        public Guid RoleId { get; set; }

        [Synchronization]
        public int Sorder { get; set; }

        [Synchronization]
        public bool Default { get; set; }

        [Synchronization]
        public DateTime? DateValidFrom { get; set; }

        [Synchronization]
        public DateTime? DateValidTo { get; set; }

        #region methods

        /// <summary>
        /// With CloneDefault false, a copy of a default assignment comes out as non-default; pass
        /// true to keep the flag.
        /// </summary>
        public ActivityRoleAssignmentVO Clone(bool pCloneId, Guid pActivityId, bool CloneDefault = false)
        {
            var c = new ActivityRoleAssignmentVO();

            if (pCloneId)
            {
                c.Id = this.Id;
            }

            // activity id may not be cloned
            c.ActivityId = pActivityId;
            c.RoleId = this.RoleId;
            c.Sorder = this.Sorder;
            c.Default = CloneDefault ? this.Default : false;
            c.DateValidFrom = this.DateValidFrom;
            c.DateValidTo = this.DateValidTo;

            return c;
        }
        /// <summary>
        /// Keeps this ActivityId and clears Default, as every call does that leaves CloneDefault
        /// unset.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            // shallow clone is used as default 
            return this.Clone(pCloneId, this.ActivityId, false);
        }
        #endregion
    }
}
