/*
 * Stores one product line of a template: the product, a price and two pairs of bonus and margin
 * values, with an id-aware copy method.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.G2N
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    public class G2NTemplateItemVO : BEVO
    {
        #region Ctors

        /// <summary>
        /// A new item gets a random id; the Guid constructor rebuilds an item whose id is already
        /// known.
        /// </summary>
        public G2NTemplateItemVO()
        {
            this.Id = Guid.NewGuid();
        }

        public G2NTemplateItemVO(Guid pId)
        {
            this.Id = pId;
        }

        #endregion Ctors

        #region Properties

        [Synchronization]
        public Guid TemplateId { get; set; }

        [Synchronization]
        public Guid ProductId { get; set; }

        [Synchronization]
        public Decimal Price { get; set; }

        /// <summary>
        /// MaxBonus1, MaxBonus2, MinMargin1 and MinMargin2 are plain independent values; nothing in
        /// this class checks them against each other or against Price.
        /// </summary>
        [Synchronization]
        public Decimal MaxBonus1 { get; set; }

        [Synchronization]
        public Decimal MaxBonus2 { get; set; }

        [Synchronization]
        public Decimal MinMargin1 { get; set; }

        [Synchronization]
        public Decimal MinMargin2 { get; set; }

        #endregion Properties

        #region Override methods

        /// <summary>
        /// Copies all seven values and makes only the id optional, so cloning with pCloneId false
        /// gives an item with the same product and figures but a new random Guid.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            G2NTemplateItemVO returnVO = new G2NTemplateItemVO();

            if (pCloneId)
            {
                returnVO.Id = this.Id;
            }

            returnVO.TemplateId = this.TemplateId;
            returnVO.ProductId = this.ProductId;
            returnVO.Price = this.Price;
            returnVO.MaxBonus1 = this.MaxBonus1;
            returnVO.MaxBonus2 = this.MaxBonus2;
            returnVO.MinMargin1 = this.MinMargin1;
            returnVO.MinMargin2 = this.MinMargin2;

            return returnVO;
        }

        #endregion Override methods
    }
}
