/*
 * Describes one share of a presentation with a person, institution or email, along with visit
 * counts and dates, a validity window, status and a list of visited links.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class ClmShareDto
    {
        public Guid Id { get; set; }
        public string PresentationName { get; set; }
        public Guid PresentationId { get; set; }
        public string SharedByLogin { get; set; }
        public Guid SharedByUserId { get; set; }
        public string PersonName { get; set; }
        public Guid? PersonId { get; set; }
        public string InstitutionName { get; set; }
        public Guid? InstitutionId { get; set; }
        public string Email { get; set; }
        public string Url { get; set; }
        public DateTime? FirstVisitDate { get; set; }
        public DateTime? LastVisitDate { get; set; }
        public int VisitCount { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public string Status { get; set; }
        public string Interaction { get; set; }

        /// <summary>
        /// Starts as an empty list, so it can be added to without a null check.
        /// </summary>
        public List<ClmVisitedLinkDto> VisitedLinks { get; set; } = new();

        /// <summary>
        /// Newtonsoft.Json skips this member both when writing and when reading JSON. The
        /// Vl-prefixed members mirror the four fields of ClmVisitedLinkDto one by one.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string VlUrl { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public DateTime? VlFirstVisitDate { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public DateTime? VlLastVisitDate { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public int VlVisitCount { get; set; }

        /// <summary>
        /// Excluded from JSON like the Vl members, while MSType below is still serialized.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Guid MediaShareTypeId { get; set; }

        public MediaShareType MSType { get; set; }
    }

    /// <summary>
    /// Holds visit statistics for a single URL within a share.
    /// </summary>
    public class ClmVisitedLinkDto
    {
        public string Url { get; set; }

        public DateTime? FirstVisitDate { get; set; }

        public DateTime? LastVisitDate { get; set; }

        public int VisitCount { get; set; }
    }
}
