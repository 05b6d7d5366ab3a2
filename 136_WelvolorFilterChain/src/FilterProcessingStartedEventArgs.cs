namespace Welvolor.FilterChain
{
    public class FilterProcessingStartedEventArgs : FilterProcessingEventArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pFilterName"></param>
        public FilterProcessingStartedEventArgs(string pFilterName) : base(pFilterName)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pFilterType"></param>
        /// <param name="pFilterName"></param>
        public FilterProcessingStartedEventArgs(string pFilterType, string pFilterName) : base(pFilterType, pFilterName)
        {
        }
    }
}
