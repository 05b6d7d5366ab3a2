namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    public class DistributorMapChangeResult
    {
    }
}
