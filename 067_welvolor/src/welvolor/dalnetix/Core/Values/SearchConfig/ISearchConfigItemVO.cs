/*
 * Requires a settable key, caption and description and a read-only Guid Id.
 */
using System;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
    public interface ISearchConfigItemVO
    {
        String Key { get; set; }
        String Caption { get; set; }
        String Description { get; set; }

        Guid Id { get; }
    }
}
