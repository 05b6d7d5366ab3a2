/*
 * Records one org unit relation as root, child and parent org unit Guids. RelationId is only
 * another name for the inherited Id, so the synchronization id and the base identity can never
 * differ.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.OrgStructManager
{
    [Serializable]
    [SynchronizationId("RelationId")]
    public class OrgUnitRelationsVO : BEVO
    {
        public OrgUnitRelationsVO()
        {
            RelationId = Guid.NewGuid();
        }

        public OrgUnitRelationsVO(Guid pId)
        {
            RelationId = pId;
        }

        #region ToDTO mapping

        /// <summary>
        /// Both constructors go through this setter, so the new Guid or the passed pId ends up in
        /// Id.
        /// </summary>
        [SynchronizationAttribute]
        public Guid RelationId
        {
            get { return Id; }
            set { Id = value; }
        }

        [SynchronizationAttribute]
        public Guid RootOrgUnitId { get; set; }

        [SynchronizationAttribute]
        public Guid ChildOrgUnitId { get; set; }   

        [SynchronizationAttribute]
        public Guid ParentOrgUnitId { get; set; }

        #endregion
        #region IHaveClone implementation

        /// <summary>
        /// RelationId shares storage with Id, so the copy keeps the source identity only when
        /// pCloneId is true.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            OrgUnitRelationsVO obj = new OrgUnitRelationsVO();
            if (pCloneId)
            {
                obj.Id = Id;
            }

            // All three org unit ids are copied even when the relation gets a new identity, so
            // such a copy still links the same units.
            obj.RootOrgUnitId = RootOrgUnitId;	        
            obj.ChildOrgUnitId = ChildOrgUnitId;         
            obj.ParentOrgUnitId = ParentOrgUnitId;   
	        
            return obj;
        }
        #endregion
    }
}
