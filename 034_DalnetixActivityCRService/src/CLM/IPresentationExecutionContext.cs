/*
 * Carries what an IPresentationAction receives on each run: a name, the presentation id, an
 * optional URL and a settable data dictionary.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.CLM
{
    public interface IPresentationExecutionContext
    {
        public string Name { get; set; }
        public Guid PresentationId { get; set; }
        public string? Url { get; set; }

        public IDictionary<string, object> Data { get; set; }
    }
}
