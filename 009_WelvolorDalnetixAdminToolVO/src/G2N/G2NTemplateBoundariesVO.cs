/*
 * Holds a template's minimum percentage, minimum amount and bonus values, each marked for
 * synchronization, with constructors for a blank entry, a filled entry or an entry with a known
 * id, plus a copy method.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.G2N
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    public class G2NTemplateBoundariesVO : BEVO
    {
        #region Ctors

        public G2NTemplateBoundariesVO()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Builds a complete entry in one call and still generates a fresh id, so two entries built
        /// from the same figures remain distinct objects with different ids.
        /// </summary>
        public G2NTemplateBoundariesVO(Guid templateId, Decimal minPercentage, Decimal minAmount, Decimal bonus)
        {
            this.Id = Guid.NewGuid();
            this.TemplateId = templateId;
            this.MinPercentage = minPercentage;
            this.MinAmount = minAmount;
            this.Bonus = bonus;
        }

        public G2NTemplateBoundariesVO(Guid pId)
        {
            this.Id = pId;
        }

        #endregion Ctors

        #region Properties

        [Synchronization]
        public Guid TemplateId { get; set; }

        [Synchronization]
        public Decimal MinPercentage { get; set; }

        [Synchronization]
        public Decimal MinAmount { get; set; }

        [Synchronization]
        public Decimal Bonus { get; set; }

        #endregion Properties

        #region Override methods

        /// <summary>
        /// Starts from the parameterless constructor, so with pCloneId false the copy keeps the
        /// random Guid made there and only the four values are carried over.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            G2NTemplateBoundariesVO returnVO = new G2NTemplateBoundariesVO();

            if (pCloneId)
            {
                returnVO.Id = this.Id;
            }

            returnVO.TemplateId = this.TemplateId;
            returnVO.MinPercentage = this.MinPercentage;
            returnVO.MinAmount = this.MinAmount;
            returnVO.Bonus = this.Bonus;

            return returnVO;
        }

        #endregion Override methods
    }
}
