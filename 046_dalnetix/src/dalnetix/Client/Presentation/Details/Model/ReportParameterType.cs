/*
 * Lists the report parameter kinds: an unknown value, plain lists and multi-value lists.
 */
namespace dalnetix.Client.Presentation.Details.Model
{
    public enum ReportParameterType
    {
        Unknown,
        List,
        MultiValueList,
    }
}
