namespace Welvolor.SalesDataProcessor.Domain
{
    public class CodeMap
    {
    }
}
