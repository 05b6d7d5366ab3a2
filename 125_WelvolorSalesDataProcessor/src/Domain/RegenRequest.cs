namespace Welvolor.SalesDataProcessor.Domain
{
    public class RegenRequest
    {
    }
}
