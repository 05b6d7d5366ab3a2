/*
 * Business entity for one distributor's stock of a product on a given date, with the stock level
 * and three market counts. Each data property is marked Synchronization. Clone copies all seven of
 * them into a new instance and takes over the Id only when pCloneId is true.
 */
using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.DistributorStock
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("WholeSalerStock")]
    public class WholeSalerStockVO : BEVO
    {
        #region Constructors (2)

        public WholeSalerStockVO()
        {
            // A new Guid per instance, so an uncloned copy gets an Id distinct from its source.
            Id = Guid.NewGuid();
        }

        public WholeSalerStockVO(Guid pId)
        {
            Id = pId;
        }
        #endregion Constructors

        #region Properties (7)

        [Synchronization]
        public Guid DistributorId { get; set; }

        [Synchronization]
        public Guid ProductId { get; set; }

        [Synchronization]
        public DateTime Date { get; set; }


        [Synchronization]
        public int Stock { get; set; }

        [Synchronization]
        public int ToMarket { get; set; }


        [Synchronization]
        public int InMarket { get; set; }


        [Synchronization]
        public int OutMarket { get; set; }
        #endregion Properties
        #region Methods (1)

        // Public Methods (1) 

        public override AtVO Clone(bool pCloneId)
        {
            // The copy starts from the parameterless constructor, so with pCloneId false it keeps
            // a fresh Guid. The base ValidFrom and ValidTo are not copied here.
            var returnValue = new WholeSalerStockVO();

            if (pCloneId)
            {
                returnValue.Id = Id;
            }

            returnValue.DistributorId = DistributorId;

            returnValue.ProductId = ProductId;
            returnValue.Date = Date;

            returnValue.Stock = Stock;
            returnValue.ToMarket = ToMarket;
            returnValue.InMarket = InMarket;
            returnValue.OutMarket = OutMarket;
            return returnValue;
        }
        #endregion Methods
    }
}
