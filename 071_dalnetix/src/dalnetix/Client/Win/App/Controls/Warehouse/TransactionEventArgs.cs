using System;
using dalnetix.Core.Values.Warehouse;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    /// <summary>
    /// Carries the warehouse transaction a list control asks its owner to act on (for example
    /// WarehouseTransactionListCTRL.EditTransactionRequested).
    /// </summary>
    public class TransactionEventArgs : EventArgs
    {
        public WarehouseTransactionVO Transaction { get; set; }
    }
}
