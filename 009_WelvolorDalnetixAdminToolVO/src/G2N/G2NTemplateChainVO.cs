/*
 * Links a template to a profile and a profile value for a validity period, which it exposes
 * through date-named wrappers over the inherited ValidFrom and ValidTo.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.G2N
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    public class G2NTemplateChainVO : BEVO
    {
        #region Ctors

        public G2NTemplateChainVO()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one generates no id; the caller supplies both
        /// the entry's own id and the template it belongs to.
        /// </summary>
        public G2NTemplateChainVO(Guid pId, Guid templateId)
        {
            this.Id = pId;
            this.TemplateId = templateId;
        }

        #endregion Ctors

        #region Properties

        [Synchronization]
        public Guid TemplateId { get; set; }

        [Synchronization]
        public Guid ProfileId { get; set; }

        [Synchronization]
        public string ProfileValue { get; set; }

        /// <summary>
        /// Reads and writes the inherited ValidFrom directly, so setting DateValidFrom and setting
        /// ValidFrom change the same value; DateValidTo pairs with ValidTo the same way.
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
        /// Copies the validity range through the inherited properties, so the clone covers the same
        /// period; with pCloneId false it keeps the fresh id from the parameterless constructor.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            G2NTemplateChainVO returnVO = new G2NTemplateChainVO();

            if (pCloneId)
            {
                returnVO.Id = this.Id;
            }

            returnVO.TemplateId = this.TemplateId;
            returnVO.ProfileId = this.ProfileId;
            returnVO.ProfileValue = this.ProfileValue;
            returnVO.ValidFrom = this.ValidFrom;
            returnVO.ValidTo = this.ValidTo;

            return returnVO;
        }

        #endregion Override methods
    }
}
