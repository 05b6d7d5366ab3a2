using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.CCManager
{
    /// <summary>
    /// Cost Center relations
    /// </summary>
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class CostCenterRelationVO : BEVO
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public CostCenterRelationVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CostCenterRelationVO(Guid pId)
        {
            Id = pId;
        }


        /// <summary>
        /// ID of the parent CC
        /// </summary>
        [SynchronizationAttribute]
        public Guid ParentCCId { get; set; }


        /// <summary>
        /// ID of the child CC
        /// </summary>
        [SynchronizationAttribute]
        public Guid ChildCCId { get; set; }


        /// <summary>
        /// Validity from. NULL means no restriction
        /// </summary>
        [SynchronizationAttribute]
        public DateTime? DateValidFrom { get; set; }


        /// <summary>
        /// Validity to. NULL means no restriction
        /// </summary>
        [SynchronizationAttribute]
        public DateTime? DateValidTo { get; set; }

        /// <summary>
        /// Method for object validity check in respect to current date.
        /// </summary>
        /// <param name="pDate"></param>
        /// <returns></returns>
        public bool IsValid(DateTime pDate)
        {
            // Both bounds are passed to the inherited check, which decides whether the ends are
            // inclusive.
            return IsDateValid(pDate, DateValidFrom, DateValidTo);
        }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public override AtVO Clone(bool pCloneId)
        {
            CostCenterRelationVO clone = new CostCenterRelationVO();
            if (pCloneId) { clone.Id = Id; }
            clone.ParentCCId = ParentCCId;
            clone.ChildCCId = ChildCCId;
            clone.DateValidFrom = DateValidFrom;
            clone.DateValidTo = DateValidTo;
            return clone;
        }
    }
}
