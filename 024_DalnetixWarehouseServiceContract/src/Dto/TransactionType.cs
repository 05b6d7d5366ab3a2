/*
 * Kinds of transaction; each Description holds an operation-type key, the same strings
 * OperationTypes looks up.
 */
using System.ComponentModel;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public enum TransactionType
    {
        /// <summary>
        /// Three kinds share STOCK_OUT, so the Description alone cannot tell them apart.
        /// </summary>
        [Description("STOCK_OUT")]
        ToPerson = 0,
        [Description("STOCK_OUT")]
        ToInstitution,
        [Description("TRAN_WARE")]
        ToWarehouse,
        [Description("STOCK_OUT")]
        ToActivity,
        [Description("STOCK_IN")]
        StockIn,
        [Description("INVENTORY")]
        Inventory,
        [Description("TRAN_CWARE")]
        Closing,
        /// <summary>
        /// None has no Description attribute.
        /// </summary>
        None
    }
}
