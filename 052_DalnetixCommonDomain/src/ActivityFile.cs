/*
 * Links an Activity to a CLMPresentation and an external resource id, with an optional expiry and
 * access tracking, all as plain stored values.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    public class ActivityFile : BusinessEntity
    {
		/// <summary>
		/// Default constructor
		/// </summary>
		public ActivityFile() { }

		/// <summary>
		/// Default constructor
		/// </summary>
        public ActivityFile(Guid id) { this.Id = id; }

        public virtual Activity Activity { get; set; }

        public virtual CLMPresentation ClmPresentation { get; set; }

        public virtual string ResourceId { get; set; }

        public virtual DateTime? ValidUntil { get; set; }

        public virtual DateTime? AccessFirst { get; set; }

        public virtual DateTime? AccessLast { get; set; }

        /// <summary>
        /// Starts at 0, and nothing in this class increments it or fills AccessFirst and
        /// AccessLast.
        /// </summary>
        public virtual int AccessCount { get; set; }
    }
}
