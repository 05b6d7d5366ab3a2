/*
 * Two serializable stock entities, both keyed by distributor and product. StockInfo records a
 * dated stock snapshot with market movement counters, a batch and an optional expiry date, while
 * StockInfoMinimum holds minimum-stock thresholds. Each class has a Guid constructor that chains
 * to its parameterless one, so objects built with an explicit Id also get the BeTypeNumber.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    /// <summary>
    /// Zásoba distribútora.
    /// </summary>
    [Serializable]
    public class StockInfo : BaseObject
    {
        #region CTor.

        public StockInfo()
            : base()
        {
            this.BeTypeNumber = 5030;
        }

        public StockInfo(Guid id)
            : this()
        {
            this.Id = id;
        }

        #endregion CTor.

        #region Properties

        public virtual DateTime Date { get; set; }

        public virtual Distributor Distributor { get; set; }

        public virtual Common.Domain.Product Product { get; set; }

        public virtual int Stock { get; set; }

        public virtual int ToMarket { get; set; }

        public virtual int InMarket { get; set; }

        public virtual int OutMarket { get; set; }

        public virtual string Batch { get; set; }

        /// <summary>
        /// Nullable, so a snapshot without a known expiry keeps null instead of DateTime.MinValue.
        /// </summary>
        public virtual DateTime? ExpiryDate { get; set; }

        #endregion Properties
    }


    /// <summary>
    /// Zásoba distribútora.
    /// </summary>
    [Serializable]
    public class StockInfoMinimum : BaseObject
    {
        #region CTor.

        public StockInfoMinimum()
            : base()
        {
            // The type number comes from the BeTypes enum value WholesalerStockMin, cast to int,
            // rather than from a literal as in StockInfo.
            this.BeTypeNumber = (int)BeTypes.WholesalerStockMin;
        }

        public StockInfoMinimum(Guid id)
            : this()
        {
            this.Id = id;
        }

        #endregion CTor.

        #region Properties

        public virtual int MinStock { get; set; }

        public virtual Distributor Distributor { get; set; }

        public virtual Common.Domain.Product Product { get; set; }

        public virtual int AllertLevel { get; set; }

        public virtual int MinToUnlock { get; set; }

        #endregion Properties
    }
}
