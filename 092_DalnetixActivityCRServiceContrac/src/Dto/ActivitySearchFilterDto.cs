/*
 * Criteria for searching activities by date range, owners, subject, types, geo units and state
 * flags.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivitySearchFilterDto
    {
        public ActivitySearchFilterDto()
        {
            // Owners starts as an empty list so the Owner property can read and write it without a
            // null check.
            Owners = new List<Guid>();
        }

        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        /// <summary>
        /// A single-owner view of the first element of Owners: reading gives null when the list is
        /// empty.
        /// </summary>
        public Guid? Owner
        {
            get => Owners.Count > 0 ? Owners[0] : null;
            set
            {
                // Null is ignored, so Owner never clears an owner; for example, Owners [a, b] with
                // Owner = c becomes [c, b], and an empty list with Owner = c becomes [c].
                if (value.HasValue)
                {
                    if (Owners.Count == 0)
                        Owners.Add(value.Value);
                    else
                        Owners[0] = value.Value;
                }
            }
        }

        public IList<Guid> Owners { get; set; }

        public string SubjectName { get; set; }

        public Guid? SubjectId { get; set; }

        public IList<Guid> Types { get; set; }

        public IList<string> TypesKeys { get; set; }

        public IList<Guid> GeoUnit { get; set; }

        public bool OpenOnly { get; set; }

        public bool? HasCR { get; set; }

        public bool NormalizeMultiday { get; set; }
    }
}
