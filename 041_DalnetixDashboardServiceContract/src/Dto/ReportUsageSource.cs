/*
 * Lists the two sources, Win and Web, that are passed when report use is recorded.
 */
namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    public enum ReportUsageSource
    {
        Win,
        Web,
    }
}
