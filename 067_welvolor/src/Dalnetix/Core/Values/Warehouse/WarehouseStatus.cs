namespace dalnetix.Core.Values.Warehouse
{
    /// <summary>
    /// Възможните статуси на един склад
    /// </summary>
    public enum WarehouseStatus
    {
        /// <summary>
        /// Explicit numbers, in the order a warehouse moves through these states.
        /// </summary>
        New = 0,
        Open = 1,
        BeforeReview = 2,
        InReview = 3,
        Closed = 4,
        Inactive = 5
    }
}
