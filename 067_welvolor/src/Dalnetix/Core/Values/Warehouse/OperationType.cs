namespace dalnetix.Core.Values.Warehouse
{
    /// <summary>
    /// Те възможни операции към складове
    /// </summary>
    public enum OperationType
    {
        /// <summary>
        /// Implicit numbers from 0; append new operations at the end.
        /// </summary>
        Transfer,
        StockOut,
        Inventory,
        ClosingTransfer,
        StockIn,
        Unspecified
    }
}
