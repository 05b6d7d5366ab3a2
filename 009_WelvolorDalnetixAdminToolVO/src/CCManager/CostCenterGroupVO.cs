using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.CCManager
{
    /// <summary>
    /// Cost Center group
    /// </summary>
    [Serializable]
    public class CostCenterGroupVO : BEVO
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public CostCenterGroupVO()
        {
            // GroupId is an alias of the base Id, so this sets Id.
            GroupId = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CostCenterGroupVO(Guid pId)
        {
            GroupId = pId;
        }

        /// <summary>
        /// ID of the group
        /// </summary>
        [SynchronizationAttribute]
        public Guid GroupId { get { return Id; } set { Id = value; } }

        /// <summary>
        /// Name of the group
        /// </summary>
        [SynchronizationAttribute]
        public string GroupName { get; set; }

        /// <summary>
        /// Number of the group
        /// </summary>
        [SynchronizationAttribute]
        public string GroupNumber { get; set; }

        /// <summary>
        /// CCs which are assigned against OND network with this attribute cannot be read by mobile client. Flag indicates people cc groups
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsPersonCCG { get { return GroupNumber.ToUpper().StartsWith("PERNS"); } }

        /// <summary>
        /// CCs which are assigned against OND network with this attribute cannot be read by mobile client. Flag indicates product cc groups
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsProductCCG { get { return GroupNumber.ToUpper().StartsWith("LEK"); } }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public override AtVO Clone(bool pCloneId)
        {
            CostCenterGroupVO clone = new CostCenterGroupVO();
            // GroupId aliases Id, so it follows Id and is kept only when pCloneId is set.
            if (pCloneId) { clone.Id = Id; }
            clone.GroupName = GroupName;
            clone.GroupNumber = GroupNumber;
            return clone;
        }

    }
}
