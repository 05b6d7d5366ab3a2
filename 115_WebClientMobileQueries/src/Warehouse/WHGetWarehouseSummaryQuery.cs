namespace WebClient.Mobile.Queries.Warehouse
{
    /// <summary>
    /// Warehouse summary request. all and page stay null when not sent, which differs from false or
    /// 0.
    /// </summary>
    public class WHGetWarehouseSummaryQuery
    {
        public bool? all { get; set; }
        public int? page { get; set; }
    }
}
