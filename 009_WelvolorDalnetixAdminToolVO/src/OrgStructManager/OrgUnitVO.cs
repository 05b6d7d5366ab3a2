/*
 * Represents an org unit with a name and a type, whose OrgUnitId aliases the inherited Id. Its
 * place in the hierarchy lives in an optional OrgUnitRelationsVO. ParentId reads and writes that
 * relation's parent id, creating or dropping the relation as needed. Clone copies the relation
 * along with the unit.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.OrgStructManager
{
    [Serializable]
    [SynchronizationId("OrgUnitId")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("OrgUnit")]
    public class OrgUnitVO : BEVO
    {
        public OrgUnitVO()
        {
            OrgUnitId = Guid.NewGuid();
        }

        public OrgUnitVO(Guid pId)
        {
            OrgUnitId = pId;
        }

        #region ToDTO mapping

        [SynchronizationAttribute]
        public Guid OrgUnitId
        {
            get { return Id; }
            set { Id = value; }
        }

        [SynchronizationAttribute]
        public string Name { get; set; }

        [SynchronizationAttribute]
        public Guid TypeId { get; set; }

        /// <summary>
        /// Reading gives null when there is no relation, otherwise ParentOrgUnitId, which may be
        /// Guid.Empty if it was never set.
        /// </summary>
        public Guid? ParentId
        {
            get { return OrgUnitRelations != null ? OrgUnitRelations.ParentOrgUnitId : null; }
            // Setting null removes the whole relation, root and child ids included. Setting a
            // value on a unit without a relation creates one with a fresh RelationId and empty
            // root and child ids, then stores the parent. For example, ParentId = p on a new unit
            // gives a new RelationId, ParentOrgUnitId p and RootOrgUnitId Guid.Empty.
            set 
            {
                if (!value.HasValue)
                    OrgUnitRelations = null;
                if (value.HasValue && OrgUnitRelations == null)
                    OrgUnitRelations = new OrgUnitRelationsVO();
                if (value.HasValue)
                    OrgUnitRelations.ParentOrgUnitId = value.Value;
            }

        }

        [ChildSynchronization]
        public OrgUnitRelationsVO OrgUnitRelations { get; set; }

        public List<EDPeriodOrgUnitVO> OrgUnitPeriods { get; set; }

        #endregion
        #region IHaveClone implementation

        /// <summary>
        /// OrgUnitPeriods are not copied, so the copy starts with null there. The relation copy
        /// keeps RelationId only when pCloneId is true.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            OrgUnitVO obj = new OrgUnitVO();
            if (pCloneId)
            {
                obj.OrgUnitId = OrgUnitId;
            }

            obj.Name = Name;
            obj.TypeId = TypeId;
            if (OrgUnitRelations != null)
                obj.OrgUnitRelations = (OrgUnitRelationsVO)OrgUnitRelations.Clone(pCloneId);

            return obj;
        }
        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
