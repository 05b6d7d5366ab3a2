using Welvolor.SalesDataProcessor.Providers.Providers.CZ;
using Serilog;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
    /// <summary>
    /// Branch Slovakia of Fendenix provider
    /// </summary>
    public class FendenixSK : Fendenix
    {
        private static readonly ILogger log = Log.ForContext<FendenixSK>();

        /// <summary>
        /// Adds INFO2 also required field
        /// </summary>
        protected override List<string> RequiredColumns
        {
            get
            {
                // Builds a new list on every read so the base list is never mutated; the result is
                // every base required column plus INFO2.
                return new List<string>(base.RequiredColumns)
                {
                    "INFO2"
                };
            }
        }
    }
}
