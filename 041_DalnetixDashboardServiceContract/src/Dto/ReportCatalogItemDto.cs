namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    /// <summary>
    /// One report of the catalogue, listed under its id in ReportCatalogDto.Reports.
    /// </summary>
    public class ReportCatalogItemDto
    {
    }
}
