/*
 * Defines the transaction and warehouse status enums, each member tagged with a short code in a
 * Description attribute.
 */
using System.ComponentModel;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    /// <summary>
    /// Backed by byte, so any added value must stay within 0 to 255.
    /// </summary>
    public enum TransactionStatus:byte
    {
        [Description("NEW")]
        New=0,
        [Description("WFC")]
        WaitingForConfirmation=1,
        [Description("FIN")]
        Finished=2,
        [Description("REJ")]
        Rejected=3,
    }

    public enum WarehouseStatus
    {
        /// <summary>
        /// These codes are padded with spaces to ten characters, while BEFOREREVIEW is twelve;
        /// anything matching on them must use the exact strings.
        /// </summary>
        [Description("NEW       ")]
        New = 0,
        [Description("OPEN      ")]
        Open,
        [Description("BEFOREREVIEW")]
        BeforeReview, 
        [Description("INREVIEW  ")]
        InReview,
        [Description("CLOSED    ")]
        Closed,
    }
}
