/*
 * Adds a list of period assignments to an org unit value object and keeps that list consistent
 * when the object is copied. The list is created on first read, so callers can add to Assignments
 * without a null check. Clone builds a new instance and carries over OrgUnitId only on request. It
 * copies the name, type and relations, then clones each assignment with the copy's OrgUnitId, so
 * the copied assignments point at the copy rather than at the source.
 */
using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;

namespace Welvolor.Dalnetix.AdminTool.VO.Periods
{
    /// <summary>
    /// Extends the VO OrgUnitVO with collection of PeriodAssignments
    /// </summary>
    [SynchronizationId("OrgUnitId")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Org Unit Period Assignments")]
    [Serializable]
    public class OrgUnitWithAssignmentsVO : OrgUnitVO
    {
        #region Fields

        private List<PeriodAssignmentVO> assignments;
        #endregion

        #region Constructors

        public OrgUnitWithAssignmentsVO()
        {
            // A fresh Guid for each instance; Clone relies on this when pCloneId is false.
            OrgUnitId = Guid.NewGuid();
        }
        public OrgUnitWithAssignmentsVO(Guid pId)
        {
            OrgUnitId = pId;
        }

        #endregion
        #region Properties

        [ChildSynchronization()]
        public List<PeriodAssignmentVO> Assignments
        {
            get
            {
                if (assignments == null)
                {
                    assignments = new List<PeriodAssignmentVO>();
                }
                return assignments;
            }
            set
            {
                assignments = value;
            }
        }

        #endregion
        #region Methods

        public override AtVO Clone(bool pCloneId)
        {
            OrgUnitWithAssignmentsVO retVal = new OrgUnitWithAssignmentsVO();
            if (pCloneId)
            {
                retVal.OrgUnitId = OrgUnitId;
            }
            retVal.Name = Name;
            retVal.TypeId = TypeId;
            if (OrgUnitRelations != null)
                retVal.OrgUnitRelations = (OrgUnitRelationsVO)OrgUnitRelations.Clone(pCloneId);

            foreach (PeriodAssignmentVO pa in this.Assignments)
            {
                // This runs after OrgUnitId is settled above. With pCloneId false the copy has a
                // new Guid, say G2, and every copied assignment gets OrgUnitId G2.
                retVal.Assignments.Add(pa.Clone(pCloneId, retVal.OrgUnitId));
            }
            return retVal;
        }

        #endregion
    }
}
