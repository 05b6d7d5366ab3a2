using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportManagement
{
    /// <summary>
    /// Report group item object
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    public class ReportGroupItemVO : BEVO, ICloneable
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ReportGroupItemVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ReportGroupItemVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Guid of the report group
        /// </summary>
        public Guid ReportGroupId { get; set; }
        
        /// <summary>
        /// Guid of the report
        /// </summary>
        public Guid ReportId { get; set; }
        /// <summary>
        /// Name of the report
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Report Key
        /// </summary>
        public string ReportKey { get; set; }

        /// <summary>
        /// ReportKey for IDX constistency
        /// </summary>
        public Guid ReportIDX
        {
            get
            {
                // ReportIDX is an alias for ReportId.
                return ReportId;
            }
        }
        /// <summary>
        /// Report group
        /// </summary>
        [Synchronization(ComparableProperty = "Id", CompareByProperty = true, DisplayNameProperty = "Name")]
        public ReportGroupVO ReportGroup
        {
            get
            {
                // Each read returns a new object that holds only the Id. Changes made to it are
                // not kept, and it is never null.
                return new ReportGroupVO(ReportGroupId);
            }
            set
            {
                // Assigning null stores Guid.Empty, so reading it back gives a group with an empty
                // Id, not null.
                if (value == null)
                {
                    ReportGroupId = Guid.Empty;
                    return;
                }
                ReportGroupId = value.Id;
            }
        }

        /// <summary>
        /// Report
        /// </summary>
        [Synchronization(ComparableProperty = "Id", CompareByProperty = true, DisplayNameProperty = "Name")]
        public ReportVO Report
        {
            get
            {
                // Each read returns a new ReportVO built only from ReportId; it is never null.
                return new ReportVO(ReportId);
            }
            set
            {
                if (value == null)
                {
                    ReportId = Guid.Empty;
                    return;
                }
                ReportId = value.Id;
            }
        }

        /// <summary>
        /// Store order of the report
        /// </summary>
        [Synchronization]
        public int SOrder { get; set; }

        /// <summary>
        /// Clone of the object
        /// </summary>
        /// <param name="pReportGroupId"></param>
        /// <param name="pCloneId"></param>
        public AtVO Clone(Guid pReportGroupId, bool pCloneId)
        {
            ReportGroupItemVO rgi = new ReportGroupItemVO();
            if (pCloneId)
                rgi.Id = Id;
            rgi.ReportId = ReportId;
            // The item is re-pointed to pReportGroupId, so items can be attached to a copied
            // group.
            rgi.ReportGroupId = pReportGroupId;
            rgi.SOrder = SOrder;
            rgi.ReportName = ReportName;
            rgi.ReportKey = ReportKey;
            return rgi;
        }

        /// <summary>
        /// Clone
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(ReportGroupId, pCloneId);
        }

        #region ICloneable Members
        public object Clone()
        {
            ReportGroupItemVO clone = (ReportGroupItemVO)this.MemberwiseClone();
            // Report is never null, because the getter always builds one. Assigning its clone only
            // copies ReportId back.
            if (this.Report != null)
                clone.Report = (ReportVO)this.Report.Clone();
            return clone;
        }
        #endregion
    }
}
