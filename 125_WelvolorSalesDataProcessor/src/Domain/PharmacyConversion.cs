namespace Welvolor.SalesDataProcessor.Domain
{
    public class PharmacyConversion
    {
    }
}
