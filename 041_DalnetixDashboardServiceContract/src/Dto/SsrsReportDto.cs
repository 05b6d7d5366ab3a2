namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    /// <summary>
    /// One SSRS report available to a user, as returned by GetSsrsReports.
    /// </summary>
    public class SsrsReportDto
    {
    }
}
