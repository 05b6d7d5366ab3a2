/*
 * Grants a role access to a report list by storing the pair as ListId and RoleId. The ReportList
 * and Role properties wrap those ids: a read builds a new object from the id, and a write stores
 * the value's Id, or Guid.Empty when given null. Copies come either from Clone(Guid, bool), which
 * rebinds the list id, or from the ICloneable Clone, which starts from a memberwise copy.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportManagement
{
    [Serializable]
    [SynchronizationId("Id")]
    public class ReportListPrivilegeVO : BEVO, ICloneable
    {
        public ReportListPrivilegeVO()
        {
            Id = Guid.NewGuid();
        }

        public ReportListPrivilegeVO(Guid pId)
        {
            Id = pId;
        }

        public Guid ListId { get; set; }

        public Guid RoleId { get; set; }

        #region Synchronization Properties

        [Synchronization(ComparableProperty = "Id", CompareByProperty = true, DisplayNameProperty = "Name")]
        public ReportListVO ReportList
        {
            get
            {
                return new ReportListVO(ListId);
            }
            set
            {
                if (value == null)
                {
                    ListId = Guid.Empty;
                }
                else
                {
                    ListId = value.Id;
                }
            }
        }

        [Synchronization(ComparableProperty = "Id", CompareByProperty = true, DisplayNameProperty = "Name")]
        public ATRoleVO Role
        {
            get
            {
                return new ATRoleVO(RoleId);
            }
            set
            {
                if (value == null)
                {
                    RoleId = Guid.Empty;
                }
                else
                {
                    RoleId = value.Id;
                }
            }
        }
        #endregion

        #region Virtual Methods

        public ReportListPrivilegeVO Clone(Guid pReportListId, bool pCloneId)
        {
            // ReportListVO.Clone uses this to move privileges onto the copied list. ListId comes
            // from the argument, RoleId carries over, and the copy keeps its new Guid unless
            // pCloneId is true.
            ReportListPrivilegeVO c = new ReportListPrivilegeVO();
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.ListId = pReportListId;
            c.RoleId = RoleId;
            return c;
        }

        #endregion

        #region Overrides

        public override AtVO Clone(bool pCloneId)
        {
            // Passing ListId keeps the copy under the same list.
            return Clone(ListId, pCloneId);
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            ReportListPrivilegeVO c = (ReportListPrivilegeVO)this.MemberwiseClone();
            // ReportList is rebuilt from ListId, and its memberwise clone keeps that Id, so this
            // assignment writes back the same ListId.
            c.ReportList = (ReportListVO)ReportList.Clone();
            c.Role = (ATRoleVO)Role.Clone();
            return c;
        }
        #endregion
    }
}
