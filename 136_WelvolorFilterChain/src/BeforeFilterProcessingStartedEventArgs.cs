/*
 * Event data raised before each filter runs. Setting Cancel makes the chain skip that filter and
 * report it as cancelled.
 */
namespace Welvolor.FilterChain
{
    public class BeforeFilterProcessingStartedEventArgs : FilterProcessingEventArgs
    {
        private bool _cancel = false;

        /// <summary>
        /// FilterChain.Process reads this only after every handler has returned, so the last value
        /// written wins.
        /// </summary>
        public bool Cancel { get => _cancel; set => _cancel = value; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pFilterType"></param>
        public BeforeFilterProcessingStartedEventArgs(string pFilterType) : base(pFilterType)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pFilterType"></param>
        /// <param name="pFilterName"></param>
        public BeforeFilterProcessingStartedEventArgs(string pFilterType, string pFilterName) : base(pFilterType, pFilterName)
        {
        }
    }
}
