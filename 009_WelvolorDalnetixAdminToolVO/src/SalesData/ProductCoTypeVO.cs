/*
 * Links a contract type, a product group and a product through three optional Guids, all
 * synchronized under the Id key. Clone(bool) rebuilds the object through the parameterless
 * constructor, so a copy made without the Id gets a new Guid. The ICloneable Clone copies every
 * field as it is.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Common;


namespace Welvolor.Dalnetix.AdminTool.VO.SalesData
{
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNameProperty("Id")]
    [EntityLocalizableKey("ProductCoTypeVO")]
    public class ProductCoTypeVO : BEVO, ICloneable
    {

        #region Constructors
        public ProductCoTypeVO() : base()
        {
            this.Id = System.Guid.NewGuid();
        }

        /// <summary>
        /// The parameter shadows the Id property, so this.Id is needed to write the property
        /// instead of assigning the parameter to itself.
        /// </summary>
        public ProductCoTypeVO(Guid Id)
        {
            this.Id = Id;
        }

        #endregion

        #region Properties 

        [SynchronizationAttribute]
        public Guid? ContractTypeId { get; set; }

        [SynchronizationAttribute]
        public Guid? ProductGroupId { get; set; }

        [SynchronizationAttribute]
        public Guid? ProductId { get; set; }
        #endregion

        #region Override of AtVO

        public override AtVO Clone(bool pCloneId)
        {
            ProductCoTypeVO c = new ProductCoTypeVO();
            if (pCloneId)
                c.Id = Id;
            c.ContractTypeId = ContractTypeId;
            c.ProductGroupId = ProductGroupId;
            c.ProductId = ProductId;
            return c;
        }

        #endregion

        #region ICloneable Members

        public object Clone() => this.MemberwiseClone();

        #endregion

    }
}
