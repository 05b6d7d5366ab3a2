namespace Welvolor.SalesDataProcessor.Domain
{
    public class TempProduct
    {
    }
}
