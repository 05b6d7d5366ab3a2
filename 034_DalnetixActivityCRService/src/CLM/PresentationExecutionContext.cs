/*
 * Holds a presentation's name, id, URL and a string-keyed data bag. The constructor starts Data as
 * an empty dictionary, so entries can be added at once, but the settable property can still be
 * replaced.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.CLM
{
    /// <inheritdoc />
    public class PresentationExecutionContext:IPresentationExecutionContext
    {
        public PresentationExecutionContext()
        {
            this.Data = new Dictionary<string, object>();
        }

        /// <inheritdoc />
        public string Name { get; set; }

        /// <inheritdoc />
        public Guid PresentationId { get; set; }

        /// <inheritdoc />
        public string Url { get; set; }

        /// <inheritdoc />
        public IDictionary<string, object> Data { get; set; }
    }
}
