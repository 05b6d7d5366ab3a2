/*
 * Ties a template to a user group for a period, with DateValidFrom and DateValidTo passing through
 * to the inherited ValidFrom and ValidTo.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.G2N
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    public class G2NTemplatePrivilegeVO : BEVO
    {
        #region Ctors

        public G2NTemplatePrivilegeVO()
        {
            this.Id = Guid.NewGuid();
        }

        public G2NTemplatePrivilegeVO(Guid pId)
        {
            this.Id = pId;
        }

        #endregion Ctors

        #region Properties

        [Synchronization]
        public Guid TemplateId { get; set; }

        [Synchronization]
        public Guid UserGroupId { get; set; }

        /// <summary>
        /// Carries no Synchronization attribute, unlike TemplateId and UserGroupId; the value lives
        /// in the inherited ValidFrom, and this wrapper only forwards it.
        /// </summary>
        public DateTime? DateValidFrom
        {
            get { return this.ValidFrom; }
            set { this.ValidFrom = value; }
        }

        public DateTime? DateValidTo
        {
            get { return this.ValidTo; }
            set { this.ValidTo = value; }
        }

        #endregion Properties

        #region Override methods

        /// <summary>
        /// The copy carries the template, the group and both ends of the validity period; the id is
        /// taken over only when pCloneId is true, otherwise the clone keeps its own new Guid.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            G2NTemplatePrivilegeVO returnVO = new G2NTemplatePrivilegeVO();

            if (pCloneId)
            {
                returnVO.Id = this.Id;
            }

            returnVO.TemplateId = this.TemplateId;
            returnVO.UserGroupId = this.UserGroupId;
            returnVO.ValidFrom = this.ValidFrom;
            returnVO.ValidTo = this.ValidTo;

            return returnVO;
        }

        #endregion Override methods
    }
}
