/*
 * Places a report group into a report list at a sort position, storing both ends as Guid ids. The
 * ReportList and ReportGroup properties are views over those ids: a read builds a new object
 * carrying the id, and a write copies the value's Id out or clears it to Guid.Empty on null.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportManagement
{
    [Serializable]
    [SynchronizationId("Id")]
    public class ReportListItemVO : BEVO, ICloneable
    {
        public ReportListItemVO()
        {
            Id = Guid.NewGuid();
        }

        public ReportListItemVO(Guid pId)
        {
            Id = pId;
        }

        public Guid ReportListId { get; set; }

        public Guid ReportGroupId { get; set; }

        #region Synchronization Properties

        [Synchronization(ComparableProperty = "Id", CompareByProperty = true, DisplayNameProperty = "Name")]
        public ReportListVO ReportList
        {
            get
            {
                // Each read returns a new instance, so edits made to it are not kept; only the id
                // round-trips.
                return new ReportListVO(ReportListId);
            }
            set
            {
                if (value == null)
                {
                    ReportListId = Guid.Empty;
                }
                else
                {
                    ReportListId = value.Id;
                }
            }
        }

        [Synchronization(ComparableProperty = "Id", CompareByProperty = true, DisplayNameProperty = "Name")]
        public ReportGroupVO ReportGroup
        {
            get
            {
                return new ReportGroupVO(ReportGroupId);
            }
            set
            {
                if (value == null)
                {
                    ReportGroupId = Guid.Empty;
                }
                else
                {
                    ReportGroupId = value.Id;
                }
            }
        }

        [Synchronization]
        public int SOrder { get; set; }
        #endregion

        #region Virtual Methods

        public ReportListItemVO Clone(Guid pReportListId, bool pCloneId)
        {
            // The owning list id comes from the argument, which lets ReportListVO.Clone attach
            // items to its new list id. ReportGroupId and SOrder carry over, and Id is copied only
            // when pCloneId is true; otherwise the new Guid stays.
            ReportListItemVO c = new ReportListItemVO();
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.ReportListId = pReportListId;
            c.ReportGroupId = ReportGroupId;
            c.SOrder = SOrder;
            return c;
        }

        #endregion

        #region Overrides

        public override AtVO Clone(bool pCloneId)
        {
            // Passing the current ReportListId keeps the copy in the same list.
            return Clone(ReportListId, pCloneId);
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The clone assigned back through ReportGroup is built from ReportGroupId, so the
            // setter writes that same id again.
            ReportListItemVO c = (ReportListItemVO)this.MemberwiseClone();
            if (ReportGroup != null)
            {
                c.ReportGroup = (ReportGroupVO)ReportGroup.Clone();
            }
            return c;
        }
        #endregion
    }
}
