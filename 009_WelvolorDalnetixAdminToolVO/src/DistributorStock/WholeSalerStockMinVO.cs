/*
 * Business entity holding a distributor's stock minimum for a product, with current stock, alert
 * and unlock levels and a validity period. Properties marked Synchronization, plus the Id named in
 * SynchronizationId, form the synced set. RequestDescription is hidden from property grids through
 * Browsable(false). Clone copies values into a fresh instance and keeps the Id only on request.
 */
using System;
using System.ComponentModel;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.DistributorStock
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("RequestDescription")]
    [EntityLocalizableKey("Stock Minimum")]
    public class WholeSalerStockMinVO : BEVO
    {
        #region Constructors (2)

        /// <summary>
        /// A new Guid per instance; Clone relies on this to give a copy its own Id when pCloneId is
        /// false.
        /// </summary>
        public WholeSalerStockMinVO()
        {
            Id = Guid.NewGuid();
        }

        public WholeSalerStockMinVO(Guid pId)
        {
            Id = pId;
        }

        #endregion Constructors

        #region Properties (10)

        [Browsable(false)]
        public string RequestDescription { get; set; }

        [Synchronization]
        public Guid ProductId { get; set; }

        [Synchronization]
        public Guid DistributorId { get; set; }

        [Synchronization]
        public int Min { get; set; }

        [Synchronization]
        public int CurrentStock { get; set; }

        public string ProductCode { get; set; }

        [Synchronization]
        public int AlertLevel { get; set; }

        [Synchronization]
        public int MinToUnlock { get; set; }

        /// <summary>
        /// Overridden only to add Browsable(true) and Synchronization; the value is still stored by
        /// the base property.
        /// </summary>
        [Browsable(true)]
        [Synchronization]
        public override DateTime? ValidFrom { get => base.ValidFrom; set => base.ValidFrom = value; }

        [Browsable(true)]
        [Synchronization]
        public override DateTime? ValidTo { get => base.ValidTo; set => base.ValidTo = value; }
        #endregion Properties

        #region Methods (1)

        // Public Methods (1) 

        public override AtVO Clone(bool pCloneId)
        {
            // Copies ProductId, DistributorId, Min, AlertLevel, MinToUnlock, ValidFrom and
            // ValidTo. CurrentStock, ProductCode and RequestDescription keep their defaults, so a
            // copy has CurrentStock 0 and null strings.
            var returnValue = new WholeSalerStockMinVO();

            if (pCloneId)
            {
                returnValue.Id = Id;
            }

            returnValue.ProductId = ProductId;

            returnValue.DistributorId = DistributorId;

            returnValue.Min = Min;

            returnValue.AlertLevel = AlertLevel;

            returnValue.MinToUnlock = MinToUnlock;

            returnValue.ValidFrom = ValidFrom;

            returnValue.ValidTo = ValidTo;

            return returnValue;
        }
        #endregion Methods
    }
}
