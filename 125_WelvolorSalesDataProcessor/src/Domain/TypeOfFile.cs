namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// What a report file holds; stored by name. Track and TrackStock are sales and stock files
    /// whose rows are tracked down to the pharmacy.
    /// </summary>
    public enum TypeOfFile
    {
        Unknown,
        Sales,
        Stock,
        StockAll,
        Discount,
        Track,
        TrackStock,
        Address,
        Pharmacy,
        Pharmacy_Sales,
        Pharmacy_Stock,
        ProductFile,
        Direct,
        Dislocation,
        Odbyt,
        Report,
        XlsReport,
        EscoReport,
        FycomSk,
        SalesInformationFile,
        SalesLaMropa,
        SalesOutputsReport,
        WeeklySalesTable,
        StockWeeklyTable,
        DiscountWeeklyTable,
    }
}
