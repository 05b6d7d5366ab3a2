using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;

namespace Welvolor.Dalnetix.AdminTool.VO.CCManager
{
    /// <summary>
    /// Cost Center
    /// </summary>
    [Serializable]
    [SynchronizationIdAttribute("CostCenterId")]
    [EntityLocalizableKeyAttribute("Cost Center")]
    [RequestNamePropertyAttribute("Name")]
    public class CostCenterVO : BEVO
    {

        List<CostCenterRelationVO> relations;

        /// <summary>
        /// Both child lists are created lazily by their properties, so looping over them never hits
        /// null.
        /// </summary>
        List<BERelationCCALLOCVO> users;

        /// <summary>
        /// Default constructor
        /// </summary>
        public CostCenterVO()
        {
            // CostCenterId is an alias of the base Id, which makes it the synchronisation key
            // named in the class attribute.
            CostCenterId = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CostCenterVO(Guid pId)
        {
            CostCenterId = pId;
        }


        /// <summary>
        /// ID of the cc
        /// </summary>
        [SynchronizationAttribute]
        public Guid CostCenterId { get { return Id; } set { Id = value; } }

        /// <summary>
        /// Name of the cc
        /// </summary>
        [SynchronizationAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Number of the cc
        /// </summary>
        [SynchronizationAttribute]
        public string Number { get; set; }

        /// <summary>
        /// ID of the cc group
        /// </summary>
        [SynchronizationAttribute]
        public Guid GroupId { get; set; }

        /// <summary>
        /// Name of the group for local purposes. Server does not have that set.
        /// </summary>
        public string CcGroupName { get; set; }

        /// <summary>
        /// Code of the group for local purposes. Server does not have that set.
        /// </summary>
        public string CcGroupNumber { get; set; }

        /// <summary>
        /// Relations between CCs
        /// </summary>
        [ChildSynchronizationAttribute]
        public List<CostCenterRelationVO> Relations { get { if (relations == null) { relations = new List<CostCenterRelationVO>(); } return relations; } set { relations = value; } }

        /// <summary>
        /// Users assigned to the cc
        /// </summary>
        [ChildSynchronizationAttribute]
        public List<BERelationCCALLOCVO> Users { get { if (users == null) { users = new List<BERelationCCALLOCVO>(); } return users; } set { users = value; } }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public override AtVO Clone(bool pCloneId)
        {
            CostCenterVO clone = new CostCenterVO();
            // Child relations and users get the same pCloneId as the parent, so their Ids are kept
            // or renewed together with it.
            if (pCloneId) { clone.CostCenterId = CostCenterId; }
            clone.Name = Name;
            clone.Number = Number;
            clone.GroupId = GroupId;
            clone.CcGroupName = CcGroupName;
            clone.CcGroupNumber = CcGroupNumber;
            foreach (CostCenterRelationVO relation in Relations)
            {
                // A relation's parent and child ids are copied as they are, even when the cost
                // centre gets a new Id. They are not repointed to the clone.
                clone.Relations.Add((CostCenterRelationVO)relation.Clone(pCloneId));
            }
            foreach (BERelationCCALLOCVO user in Users)
            {
                clone.Users.Add((BERelationCCALLOCVO)user.Clone(pCloneId));
            }
            return clone;
        }

    }
}
