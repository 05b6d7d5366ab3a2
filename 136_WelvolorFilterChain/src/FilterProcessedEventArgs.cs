/*
 * Reports a filter's outcome after the chain handles it. Cancelled means a before-handler vetoed
 * it, Successful means it ran and returned true, and both default to false.
 */
namespace Welvolor.FilterChain
{
    public class FilterProcessedEventArgs: FilterProcessingEventArgs
    {
        public bool Cancelled { get; set; } = false;
        public bool Successful { get; set; } = false;
        public Exception? Error { get; set; }

        public FilterProcessedEventArgs(string pFilterType) : base(pFilterType)
        {
        }

        public FilterProcessedEventArgs(string pFilterType, string pFilterName) : base(pFilterType, pFilterName)
        {
        }
    }
}
