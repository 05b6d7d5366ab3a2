/*
 * Assigns one user to one cost center for an optional validity range. It also carries display
 * fields for the center's number and group and for the user's org units. Only the center Id, the
 * user Id and the dates are marked for sync.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    // Summary:
    //     Beziehung der Cost Centers
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class BERelationCCALLOCVO : BEVO
    {
        public BERelationCCALLOCVO()
        {
            base.Id = System.Guid.NewGuid();
        }

        public BERelationCCALLOCVO(Guid pId)
        {
            base.Id = pId;
        }

        [SynchronizationAttribute]
        public Guid CostCenterId { get; set; }

        public string CcNumber { get; set; }

        public string CcGroupName { get; set; }

        public string CcGroupNumber { get; set; }

        /// <summary>
        /// Assigned persons
        /// </summary>
        [SynchronizationAttribute]
        public Guid UserId { get; set; }

        public string UserOrgUnits { get; set; }

        [SynchronizationAttribute]
        [System.ComponentModel.Browsable(true)]
        public DateTime? ValidFrom { get; set; }

        [SynchronizationAttribute]
        [System.ComponentModel.Browsable(true)]
        public DateTime? ValidTo { get; set; }

        /// <summary>
        /// Every field, including the dates, is copied whatever pCloneId is. The flag only decides
        /// whether the Id is kept or the constructor's new Guid stays. Example: Clone(false) gives
        /// the same user, center and dates under a fresh Id.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            BERelationCCALLOCVO beRelationCCALLOCVO = new BERelationCCALLOCVO();
            if (pCloneId)
            {
                beRelationCCALLOCVO.Id = Id;
            }

            beRelationCCALLOCVO.UserId = UserId;
            beRelationCCALLOCVO.CostCenterId = CostCenterId;
            beRelationCCALLOCVO.CcNumber = CcNumber;
            beRelationCCALLOCVO.CcGroupName = CcGroupName;
            beRelationCCALLOCVO.CcGroupNumber = CcGroupNumber;
            beRelationCCALLOCVO.ValidFrom = ValidFrom;
            beRelationCCALLOCVO.ValidTo = ValidTo;
            beRelationCCALLOCVO.UserOrgUnits = UserOrgUnits;
            return beRelationCCALLOCVO;
        }

    }
}
