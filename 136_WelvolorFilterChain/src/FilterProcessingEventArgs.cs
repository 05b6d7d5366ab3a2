/*
 * Base event data naming a filter by its runtime type and configured name. The single-argument
 * constructor uses the type string for both.
 */
namespace Welvolor.FilterChain
{
    public class FilterProcessingEventArgs: EventArgs
    {
        public string FilterType { get; }
        public string FilterName { get; }
        public FilterProcessingEventArgs(string pFilterType)
        {
            this.FilterType = pFilterType;
            this.FilterName = pFilterType;
        }

        public FilterProcessingEventArgs(string pFilterType, string pFilterName)
        {
            this.FilterType = pFilterType;
            this.FilterName = pFilterName;
        }
    }
}
