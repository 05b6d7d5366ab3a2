/*
 * Presents a sequence of GrossToNetResult objects as rows of a nine-field data reader. Each field
 * ordinal is mapped to one result property or value. The base class enumerates the list and asks
 * GetValue for each field of each row.
 */
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Domain;
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Dao
{
    public class GrossToNetDataReader : EnumerableDbDataReader<GrossToNetResult>
    {
        /// <summary>
        /// This value is taken once when the reader is constructed, so every row reports the same
        /// timestamp at ordinal 3.
        /// </summary>
        private readonly DateTime _start;
        public GrossToNetDataReader(IEnumerable<GrossToNetResult> list) : base(list)
        {
            this._start = DateTime.Now.ToUtcKind();
        }

        /// <summary>
        /// The ordinal order is the column order a consumer sees. Guid.Empty ids are returned as
        /// null, and ordinal 1 is null when DiscountItem is null.
        /// </summary>
        protected override object GetValue(GrossToNetResult result, int ordinal)
        {
            switch (ordinal)
            {
                case 0: return result.SalesData.Id;
                case 1:return result.DiscountItem?.Id;
                case 2:return result.Discount;
                case 3:return _start;
                case 4:return result.Amount;
                case 5:return result.Bonus;
                case 6:return result.TOValueId == Guid.Empty ? (Guid?)null :result.TOValueId;
                case 7:return null;          //Unused
                case 8:return result.WarehouseTransactionItemId == Guid.Empty ? (Guid?)null : result.WarehouseTransactionItemId;
                default:throw new ArgumentOutOfRangeException(nameof(ordinal), ordinal, "Field index out of range");
            }
        }

        /// <summary>
        /// This count must match the switch cases 0 to 8, otherwise an ordinal in range would
        /// throw.
        /// </summary>
        public override int FieldCount => 9;
    }
}
