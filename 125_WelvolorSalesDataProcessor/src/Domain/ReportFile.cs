namespace Welvolor.SalesDataProcessor.Domain
{
    public class ReportFile
    {
    }
}
