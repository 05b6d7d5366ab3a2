namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    /// <summary>
    /// Type metadata of a custom dashboard definition, as returned by GetCustomDashboardInfo.
    /// </summary>
    public class DashboardInfoDto
    {
    }
}
