/*
 * Holds a group's read and write flags for an org unit and builds copies of itself. The
 * two-argument Clone copies every property but takes the group from its argument, and it keeps the
 * source Id only when asked. The one-argument override passes the current GroupId to it.
 */
using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor
{
    [Serializable]
    [SynchronizationId("Id")]
    public class DFGroupRightVO : BEVO
    {

        #region Constructor
        public DFGroupRightVO()
        {
            Id = Guid.NewGuid();
        }
        public DFGroupRightVO(Guid pID)
        {
            Id = pID;
        }
        #endregion

        #region Properties
        public Guid OrgUnitId { get; set; }
        [Synchronization]
        public bool CanWrite { get; set; }
        [Synchronization]
        public bool CanRead { get; set; }
        [Synchronization]
        public Guid GroupId { get; set; }
        public string Name { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Without pCloneId the copy keeps the new Guid from the parameterless constructor.
        /// pGroupId replaces GroupId, so the same right can be attached to another group.
        /// </summary>
        public DFGroupRightVO Clone(bool pCloneId, Guid pGroupId)
        {
            DFGroupRightVO groupRightVO = new DFGroupRightVO();
            if (pCloneId)
            {
                groupRightVO.Id = Id;
            }
            groupRightVO.OrgUnitId = OrgUnitId;
            groupRightVO.GroupId = pGroupId;
            groupRightVO.Name = Name;
            groupRightVO.CanRead = CanRead;
            groupRightVO.CanWrite = CanWrite;
            

            return groupRightVO;
        }

        public override Welvolor.Dalnetix.AdminTool.VO.Common.AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, GroupId);
        }
        #endregion

    }
}
