namespace dalnetix.Core.Values.Warehouse
{
    /// <summary>
    /// Състоянието на една транзация
    /// </summary>
    public enum TransactionStatus
    {
        /// <summary>
        /// Implicit numbers from 0; the order follows the transaction's lifecycle.
        /// </summary>
        New,
        WaitingForConfirmation,
        Finished,
        Rejected
    }
}
