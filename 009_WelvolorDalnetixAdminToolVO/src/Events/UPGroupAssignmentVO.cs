/*
 * Links an event type, held in TypeId, to a UP group with a sort order. The two-argument Clone
 * lets a parent set TypeId on the copy, while the AtVO override keeps the current TypeId.
 */
using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Events
{
    [Serializable]
    [SynchronizationId("Id")]
    public class UPGroupAssignmentVO : BEVO
    {
        #region Constructors (2)

        public UPGroupAssignmentVO()
        {
            Id = Guid.NewGuid();
        }

        public UPGroupAssignmentVO(Guid pId)
        {
            Id = pId;
        }
        #endregion Constructors

        #region Properties (3)

        [Synchronization]
        public Guid TypeId { get; set; }

        [Synchronization]
        public Guid UpGroupId { get; set; }

        [Synchronization]
        public int Sorder { get; set; }
        #endregion Properties

        #region Methods (2)

        // Public Methods (2) 

        public UPGroupAssignmentVO Clone(bool pCloneId, Guid pEventTypeId)
        {
            // TypeId comes from pEventTypeId and not from this object, so a parent being cloned
            // can repoint the copy. Id is copied only when pCloneId is true; otherwise the
            // constructor's new Guid stays.
            var returnValue = new UPGroupAssignmentVO();
            if (pCloneId)
            {
                returnValue.Id = Id;
            }
            returnValue.TypeId = pEventTypeId;
            returnValue.UpGroupId = UpGroupId;

            returnValue.Sorder = Sorder;

            return returnValue;
        }

        public override AtVO Clone(bool pCloneId)
        {
            // Passing its own TypeId makes this a plain copy under the same event type.
            return Clone(pCloneId, TypeId);
        }

        #endregion Methods
    }
}
