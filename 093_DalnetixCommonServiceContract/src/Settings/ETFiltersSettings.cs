/*
 * Maps a filter name to a filter that applies a mode to a list of keys.
 */
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings
{
    public class ETFiltersSettings
    {
        public Dictionary<string, ETFilter> Filters { get; set; }
    }

    public class ETFilter
    {
        public ETFilterMode Mode { get; set; }
        public List<string> Keys { get; set; }
    }
}
