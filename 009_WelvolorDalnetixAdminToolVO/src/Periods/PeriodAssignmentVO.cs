/*
 * Links one org unit to one period, tagged with an assignment type key, and copies that link on
 * request. The two-argument Clone always takes the org unit id from its caller, which lets a
 * parent org unit point copied assignments at itself. The one-argument override keeps the current
 * OrgUnitId.
 */
using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.Periods
{
    /// <summary>
    /// Relationsship of OrgUnit and periods.
    /// </summary>
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Period Assignment")]
    [Serializable]
    public class PeriodAssignmentVO : BEVO
    {
        #region Constructors
        public PeriodAssignmentVO()
        {
            Id = Guid.NewGuid();
        }
        public PeriodAssignmentVO(Guid pId)
        {
            Id = pId;
        }

        #endregion
        #region Properties

        [Synchronization()]
        public Guid PeriodId { get; set; }
        [Synchronization()]
        public Guid OrgUnitId { get; set; }

        [Synchronization()]
        public string PeriodAssignmentTypeKey { get; set; }
        #endregion

        #region Methods
        public PeriodAssignmentVO Clone(bool pCloneId, Guid pOrgUnitId)
        {
            PeriodAssignmentVO retVal = new PeriodAssignmentVO();
            // Without pCloneId the copy keeps the fresh Guid from its constructor, while PeriodId
            // and the type key are still copied.
            if (pCloneId)
            {
                retVal.Id = this.Id;
            }
            retVal.PeriodId = this.PeriodId;
            retVal.OrgUnitId = pOrgUnitId;
            retVal.PeriodAssignmentTypeKey = PeriodAssignmentTypeKey;
            return retVal;
        }
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, OrgUnitId);
        }

        #endregion
    }
}
