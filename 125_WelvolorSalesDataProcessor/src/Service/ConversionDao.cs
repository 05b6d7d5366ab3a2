namespace Welvolor.SalesDataProcessor.Service
{
    public class ConversionDao
    {
    }
}
