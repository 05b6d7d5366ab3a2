/*
 * Inputs for copying profiles or target group settings from a source Guid to a destination Guid,
 * with an optional userid.
 */
using System;

namespace WebClient.Mobile.Queries.Tools
{
    public class BulkCopyProfilesQuery
    {
        public Guid source { get; set; }
        public Guid destination { get; set; }
        public string type { get; set; }
        public Guid? userid { get; set; }
        /// <summary>
        /// Unlike the rest of this class, type is a string and tgonly is nullable, so null is
        /// distinct from false.
        /// </summary>
        public bool? tgonly { get; set; }
    }

    /// <summary>
    /// Unlike BulkCopyProfilesQuery, this type has required persons and institutions bools, which
    /// default to false.
    /// </summary>
    public class BulkCopyTargetGroupQuery
    {
        public Guid source { get; set; }
        public Guid destination { get; set; }
        public Guid? userid { get; set; }
        public bool persons { get; set; }
        public bool institutions { get; set; }
    }
}
