namespace Welvolor.SalesDataProcessor.Domain
{
    public class TempInstitution
    {
    }
}
