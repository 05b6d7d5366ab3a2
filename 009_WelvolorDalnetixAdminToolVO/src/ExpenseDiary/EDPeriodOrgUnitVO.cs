/*
 * Links one expense diary period to one org unit, holding both objects and exposing the period's
 * title and the unit's name as strings that never throw on a missing object.
 */
using System;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    public class EDPeriodOrgUnitVO : BEVO
    {
        private OrgUnitVO orgUnit;
        private EDPeriodVO edperiod;

        /// <summary>
        /// Starts with empty period and org unit objects, so both are non-null until null is
        /// assigned. The Guid overload chains here and then replaces the Id.
        /// </summary>
        public EDPeriodOrgUnitVO()
            : base()
        {
            edperiod = new EDPeriodVO();
            this.orgUnit = new OrgUnitVO();
            this.Id = Guid.NewGuid();
        }
        public EDPeriodOrgUnitVO(Guid pId)
            : this()
        {
            this.Id = pId;
        }

        [Synchronization]
        public EDPeriodVO EDPeriod
        {
            get { return edperiod; }
            set { edperiod = value; }
        }
        [XmlIgnore()]
        public string EDPeriodTitle
        {
            // Returns an empty string when EDPeriod was set to null. OrgUnitName below does the
            // same for OrgUnit.
            get { if (edperiod == null) return string.Empty; return edperiod.Title; }

        }

        [Synchronization]
        public OrgUnitVO OrgUnit
        {
            get { return orgUnit; }
            set { orgUnit = value; }
        }
        [XmlIgnore()]
        public string OrgUnitName
        {
            get { if (orgUnit == null) return string.Empty; return orgUnit.Name; }

        }

        public override AtVO Clone(bool pCloneId)
        {
            EDPeriodOrgUnitVO Result = new EDPeriodOrgUnitVO();
            if (pCloneId) { Result.Id = this.Id; } // Clone with the same Id
            // Both linked objects are cloned with their ids kept, whatever pCloneId is, so the
            // copy refers to the same period and unit. Only this link's own Id follows pCloneId.
            if (EDPeriod != null) { Result.EDPeriod = EDPeriod.Clone(true) as EDPeriodVO; }
            if (OrgUnit != null) { Result.OrgUnit = OrgUnit.Clone(true) as OrgUnitVO; }
            Result.ValidFrom = ValidFrom;
            Result.ValidTo = ValidTo;
            return Result;
        }
    } 
}
