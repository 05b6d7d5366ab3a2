/*
 * Holds one request to carry data from a source user to a target user. It has flags for which
 * parts to take and whether to delete from the source, plus the sales plan periods involved.
 * Method is a second view of DeleteFromSource. Clone copies the flags and clones each period with
 * the same user ids.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable()]
    [SynchronizationIdAttribute("Id")]
    public class CloneDataVO : BEVO
    {
        #region variables

        private List<CloneSalesPlanPeriodVO> periods;

        #endregion

        #region Properties

        [SynchronizationAttribute()]
        public Guid SourceUserId { get; set; }

        [SynchronizationAttribute()]
        public Guid TargetUserId { get; set; }

        [SynchronizationAttribute()]
        public bool CloneUPValues { get; set; }

        [SynchronizationAttribute()]
        public bool CloneSalesPlans { get; set; }

        [SynchronizationAttribute()]
        public bool CloneTargetGroups { get; set; }

        /// <summary>
        /// Clone the Virtual position (Login ID) in ERP
        /// </summary>
        public bool CloneVirtualPosition { get; set; }

        public bool DeleteFromSource { get; set; }

        /// <summary>
        /// Move maps to DeleteFromSource true and every other value maps to false. Reading returns
        /// only Move or Clone.
        /// </summary>
        public SalesPlanCloningMethod Method 
        {
            get { return DeleteFromSource ? SalesPlanCloningMethod.Move : SalesPlanCloningMethod.Clone; }
            set { DeleteFromSource = value == SalesPlanCloningMethod.Move; }
        }

        [ChildSynchronizationAttribute()]
        public List<CloneSalesPlanPeriodVO> Periods
        {
            // The list is created on first read, so callers never see null. Setting null just
            // makes the next read start a new empty list.
            get
            {
                if (periods == null) periods = new List<CloneSalesPlanPeriodVO>();
                return periods;
            }
            set { periods = value; }
        }

        #endregion

        #region Constructors        
        public CloneDataVO()
        {
            base.Id = Guid.NewGuid();
        }

        public CloneDataVO(Guid pId)
        {
            base.Id = pId;
        }

        public CloneDataVO(Guid pSourceId, Guid pTargetId)
        {
            base.Id = Guid.NewGuid();
            SourceUserId = pSourceId;
            TargetUserId = pTargetId;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The user ids come from the parameters, not from this object, so a copy can name
        /// different users. Each period receives the same pCloneId and the same ids.
        /// </summary>
        public CloneDataVO Clone(bool pCloneId, Guid pSourceUserId, Guid pTargetUserId)
        {
            CloneDataVO loVO = new CloneDataVO();
            if (pCloneId)
                loVO.Id = Id;
            loVO.SourceUserId = pSourceUserId;
            loVO.TargetUserId = pTargetUserId;
            loVO.CloneSalesPlans = CloneSalesPlans;
            loVO.CloneTargetGroups = CloneTargetGroups;
            loVO.CloneUPValues = CloneUPValues;
            loVO.CloneVirtualPosition = CloneVirtualPosition;
            loVO.DeleteFromSource = DeleteFromSource;
            loVO.Method = Method;
            // Reading Periods here creates an empty list on the source if it had none.
            foreach (var loPeriod in Periods)
            {
                loVO.Periods.Add(loPeriod.Clone(pCloneId, pSourceUserId, pTargetUserId));
            }
            return loVO;
        }

        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, SourceUserId, TargetUserId);
        }
        #endregion
    }
}
